using UnityEngine;

namespace Core
{
    /// <summary>
    /// A game mode runs the AGameState components of its object as a state machine. The first
    /// state component is entered on Start; each Update asks the current state for the next id.
    /// </summary>
    abstract class GameMode : MonoBehaviour
    {
        private const int PauseStateId = 1003;

        private AGameState currentState;
        /// <summary>
        /// The state left running under the pause state; null when not paused.
        /// </summary>
        private AGameState pausedState;

        internal virtual int ModeId
        {
            get
            {
                return 0;
            }
        }

        void Awake()
        {
            Singleton<GameServices>.Instance.SceneService.SetCurrentMode(this);
        }

        void Start()
        {
            OnEnter();
            AGameState firstState = GetComponent<AGameState>();
            if (firstState != null)
            {
                EnterState(firstState);
            }
        }

        internal virtual void OnEnter()
        {
        }

        internal virtual void OnExit()
        {
        }

        /// <summary>
        /// The same id stays, -1 stops the machine, and any other id moves to the state holding it.
        /// </summary>
        protected virtual void Update()
        {
            if (currentState == null)
            {
                return;
            }

            // A state that loads the next mode has already ended this one when NextState returns.
            int nextId = currentState.NextState();
            if (currentState == null || nextId == currentState.StateId)
            {
                return;
            }

            if (pausedState != null && nextId == pausedState.StateId)
            {
                // As the HUD's own resume, which first shows again the panel it showed before the pause.
                HUDManager hud = currentState.HudManager;
                if (hud != null)
                {
                    hud.SendMessage("Resume");
                }
                else
                {
                    ResumeGame();
                }
                return;
            }

            if (nextId == -1)
            {
                ExitCurrentStates();
                return;
            }

            AGameState nextState = FindState(nextId);
            if (nextState == null)
            {
                Debug.LogError("No state " + nextId + " in " + name);
                return;
            }

            ExitCurrentStates();
            EnterState(nextState);
        }

        internal AGameState GetCurrentState()
        {
            return currentState;
        }

        /// <summary>
        /// Enters the pause state over a pausable state, which keeps running once resumed.
        /// </summary>
        public virtual void PauseGame()
        {
            AGameState pauseState = FindState(PauseStateId);
            if (pausedState != null || currentState == null || pauseState == null || !currentState.IsPausable)
            {
                return;
            }

            pausedState = currentState;
            EnterState(pauseState);
        }

        public virtual void ResumeGame()
        {
            if (pausedState == null)
            {
                return;
            }

            currentState.OnExit();
            currentState = pausedState;
            pausedState = null;
        }

        /// <summary>
        /// Ends the mode once: a disabled mode has already ended.
        /// </summary>
        internal void Unload()
        {
            if (!enabled)
            {
                return;
            }
            enabled = false;
            ExitCurrentStates();
            OnExit();
        }

        private void EnterState(AGameState state)
        {
            currentState = state;
            state.OnEnter();
        }

        private void ExitCurrentStates()
        {
            if (currentState != null)
            {
                currentState.OnExit();
            }
            if (pausedState != null)
            {
                pausedState.OnExit();
            }
            currentState = null;
            pausedState = null;
        }

        private AGameState FindState(int stateId)
        {
            foreach (AGameState state in GetComponents<AGameState>())
            {
                if (state.StateId == stateId)
                {
                    return state;
                }
            }
            return null;
        }
    }
}
