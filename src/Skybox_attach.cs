/*
 * Copies the transform of the object tagged Player onto this object every frame, with a switch for
 * each axis. Until a target is found, Update searches for one and reparents this object to the
 * target's parent, so both local positions share the same space.
 */
using UnityEngine;
 
public class Skybox_attach : MonoBehaviour {
 
    [SerializeField]
    private GameObject _target;
 
    private Vector3 _positionFactors;
    private Vector3 _eulerFactors;
 
    [SerializeField]
    private bool p_x = true;
 
    [SerializeField]
    private bool p_y = true;
 
    [SerializeField]
    private bool p_z = true;
 
    [SerializeField]
    private bool r_x = true;
 
    [SerializeField]
    private bool r_y = true;
 
    [SerializeField]
    private bool r_z = true;
 
    [SerializeField]
    private bool s_x = true;
 
    [SerializeField]
    private bool s_y = true;
 
    [SerializeField]
    private bool s_z = true;
 
 
 
 
    void Update() {
 
        // The masks are 1 or 0. A switched-off position or rotation axis becomes 0, while a
        // switched-off scale axis keeps this object's own value.
        this._positionFactors = new Vector3(this.p_x ? 1 : 0, this.p_y ? 1 : 0, this.p_z ? 1 : 0);
        this._eulerFactors = new Vector3(this.r_x ? 1 : 0, this.r_y ? 1 : 0, this.r_z ? 1 : 0);
 
 
        if (this._target != null) {
            transform.localPosition = Vector3.Scale(this._target.transform.localPosition, _positionFactors);
            // World euler angles are copied here, whereas the position above uses local
            // coordinates.
            transform.eulerAngles = Vector3.Scale(this._target.transform.eulerAngles, _eulerFactors);
 
            transform.localScale = new Vector3(
                                        this.s_x ? this._target.transform.localScale.x : transform.localScale.x,
                                        this.s_y ? this._target.transform.localScale.y : transform.localScale.y,
                                        this.s_z ? this._target.transform.localScale.z : transform.localScale.z);
        } else {
 
            GameObject player = GameObject.FindWithTag("Player");
            if (player != null) { 
                this._target = player;
                transform.parent = player.transform.parent;
            }   
        }
    }
}
