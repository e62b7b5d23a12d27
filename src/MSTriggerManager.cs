/*
 * Forwards physics contacts to other objects as name-based messages. When an object not tagged
 * Ground collides or enters the trigger, methodName is sent to every target object. When warnOther
 * is set, it is also sent to the entering object. The argument is this object when sendThis is
 * set, otherwise the entering one. A non-empty tagRestriction limits this to entering objects with
 * exactly that tag. Without a method name or a target array, it logs an error instead, again
 * ignoring Ground.
 */
using UnityEngine;

/// <summary>
/// The required collider raises the OnCollisionEnter and OnTriggerEnter callbacks below.
/// </summary>
[RequireComponent(typeof(Collider))]
public class MSTriggerManager : MonoBehaviour
{
    public GameObject[] targetObjects;
    public bool warnOther;
    public bool sendThis;
    public string methodName = string.Empty;
    public string tagRestriction = string.Empty;

    void OnCollisionEnter(Collision other)
    {
        SendWarning(other.gameObject);
    }

    void OnTriggerEnter(Collider other)
    {
        SendWarning(other.gameObject);
    }

    void SendWarning(GameObject other)
    {
        if (!methodName.Equals(string.Empty) && targetObjects != null)
        {
            if (!other.tag.Equals("Ground"))
            {
                if (tagRestriction.Equals(string.Empty))
                {
                    foreach (GameObject go in targetObjects)
                    {
                        if (sendThis)
                        {
                            // SendMessage requires a receiver by default, so a target lacking
                            // methodName makes Unity log an error.
                            go.SendMessage(methodName, this.gameObject);
                        }
                        else
                        {
                            go.SendMessage(methodName, other);
                        }
                    }
                    if (warnOther)
                    {
                        if (sendThis)
                        {
                            other.gameObject.SendMessage(methodName, this.gameObject);
                        }
                        else
                        {
                            // With sendThis off, the entering object is passed itself as the
                            // argument.
                            other.gameObject.SendMessage(methodName, other);
                        }
                    }
                }
                else if (other.tag.Equals(tagRestriction))
                {
                    // Same sends as the unrestricted branch, reached only when the entering tag
                    // equals tagRestriction exactly.
                    foreach (GameObject go in targetObjects)
                    {
                        if (sendThis)
                        {
                            go.SendMessage(methodName, this.gameObject);
                        }
                        else
                        {
                            go.SendMessage(methodName, other);
                        }
                    }
                    if (warnOther)
                    {
                        if (sendThis)
                        {
                            other.gameObject.SendMessage(methodName, this.gameObject);
                        }
                        else
                        {
                            other.gameObject.SendMessage(methodName, other);
                        }
                    }
                }
            }
        }
        else
        {
            if (!other.tag.Equals("Ground"))
            {
                Debug.LogError("No function name or target object given");
            }
        }
    }

}
