/*
 * Callback given the object that triggered a finish line; answers an int.
 */
using UnityEngine;

namespace Core
{
    interface IFinishLineCallBack
    {
        int NotifyFinishLineTriggered(GameObject other);
    }
}
