/*
 * Extends GUIAnim by overriding its animation hooks. Anim_Awake, the in and out move, rotate,
 * scale and fade starters, and the idle scale and fade loop start and stop calls all pass straight
 * to the base class. The completion hooks, both AllComplete hooks and Anim_Start have empty
 * bodies, so they add nothing, and Anim_Start never reaches the base version.
 */
using UnityEngine;

public class GEAnim : GUIAnim
{
    public GEAnim()
    {
    }

    public override void Anim_Awake()
    {
        base.Anim_Awake();
    }
    public override void Anim_Start()
    {
    }
    /// <summary>
    /// Unity calls this every frame, but the empty body means it changes nothing.
    /// </summary>
    private void Update()
    {
    }

    public override void Anim_In_Move()
    {
        base.Anim_In_Move();
    }
    public override void Anim_In_MoveComplete()
    {
    }

    public override void Anim_In_Rotate()
    {
        base.Anim_In_Rotate();

    }
    public override void Anim_In_RotateComplete()
    {
    }

    public override void Anim_In_Scale()
    {
        base.Anim_In_Scale();
    }
    public override void Anim_In_ScaleComplete()
    {
    }

    public override void Anim_In_Fade()
    {
        base.Anim_In_Fade();
    }
    public override void Anim_In_FadeComplete()
    {
    }

    public override void Anim_In_AllComplete()
    {
    }

    public override void Anim_Out_Move()
    {
        base.Anim_Out_Move();
    }
    public override void Anim_Out_MoveComplete()
    {
    }

    public override void Anim_Out_Rotate()
    {
        base.Anim_Out_Rotate();
    }
    public override void Anim_Out_RotateComplete()
    {
    }

    public override void Anim_Out_Scale()
    {
        base.Anim_Out_Scale();
    }
    public override void Anim_Out_ScaleComplete()
    {
    }

    public override void Anim_Out_Fade()
    {
        base.Anim_Out_Fade();
    }
    public override void Anim_Out_FadeComplete()
    {
    }

    public override void Anim_Out_AllComplete()
    {
    }

    /// <summary>
    /// The delay goes to the base unchanged; no range check happens here.
    /// </summary>
    public override void Anim_Idle_ScaleLoop(float delay)
    {
        base.Anim_Idle_ScaleLoop(delay);
    }
    public override void Anim_Idle_StopScaleLoop()
    {
        base.Anim_Idle_StopScaleLoop();
    }

    public override void Anim_Idle_FadeLoop(float delay)
    {
        base.Anim_Idle_FadeLoop(delay);
    }
    public override void Anim_Idle_StopFadeLoop()
    {
        base.Anim_Idle_StopFadeLoop();
    }
}
