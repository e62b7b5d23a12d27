/*
 * Menu game mode that reports mode id 1, with default settings.
 */
using UnityEngine;

class MSMenuGameMode : MSAGameMode
{
    internal override int ModeId
    {
        get
        {
            return 1;
        }
    }

    public MSMenuGameMode()
    {
    }
}
