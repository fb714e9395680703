// Stands in for GUI Animator's GUIAnim and GUIAnimSystem: the members GEAnim overrides; no animation runs.
using UnityEngine;

public class GUIAnim : MonoBehaviour
{
    /// <summary>
    /// Empty bodies: a base call from an override does nothing here, while GUI Animator's own
    /// methods run the move, rotate, scale and fade.
    /// </summary>
    public virtual void Anim_Awake() { }
    public virtual void Anim_Start() { }
    public virtual void Anim_In_Move() { }
    public virtual void Anim_In_MoveComplete() { }
    public virtual void Anim_In_Rotate() { }
    public virtual void Anim_In_RotateComplete() { }
    public virtual void Anim_In_Scale() { }
    public virtual void Anim_In_ScaleComplete() { }
    public virtual void Anim_In_Fade() { }
    public virtual void Anim_In_FadeComplete() { }
    public virtual void Anim_In_AllComplete() { }
    public virtual void Anim_Out_Move() { }
    public virtual void Anim_Out_MoveComplete() { }
    public virtual void Anim_Out_Rotate() { }
    public virtual void Anim_Out_RotateComplete() { }
    public virtual void Anim_Out_Scale() { }
    public virtual void Anim_Out_ScaleComplete() { }
    public virtual void Anim_Out_Fade() { }
    public virtual void Anim_Out_FadeComplete() { }
    public virtual void Anim_Out_AllComplete() { }
    public virtual void Anim_Idle_ScaleLoop(float delay) { }
    public virtual void Anim_Idle_StopScaleLoop() { }
    public virtual void Anim_Idle_FadeLoop(float delay) { }
    public virtual void Anim_Idle_StopFadeLoop() { }
}

public class GUIAnimSystem : MonoBehaviour { }
