/*
 * Drives a character's Animator by state name. Awake picks the arm curve from the custom visuals
 * and custom animation settings and caches the Animator, and OnEnable starts the custom animation
 * if one is set. PlayAnimation checks a name against a fixed list, then plays it from a given or
 * random start point and speed. DisableAnimator poses the character with a reset clip at time zero
 * and then switches the animator off. currentAnimation holds the last requested state name.
 */
using UnityEngine;

[SelectionBase]
public class Character : MonoBehaviour
{
    public bool hasCustomVisuals;
    public bool hasCustomAnimation;

    [Header("References to body parts:")]
    public SpriteRenderer head;
    public SpriteRenderer body;
    public SpriteRenderer armL;
    public SpriteRenderer armR;
    public SpriteRenderer legL;
    public SpriteRenderer legR;

    private Animator animator;

    [System.NonSerialized] public string currentAnimation;
    [System.NonSerialized] public bool isFindable;

    [HideWhenFalse("hasCustomVisuals")]
    public CharacterRandomizer.ArmCurve customVisualsArmCurve = CharacterRandomizer.ArmCurve.Down;

    [HideWhenFalse("hasCustomAnimation")]
    public string customAnimationName = string.Empty;
    [HideWhenFalse("hasCustomAnimation")]
    public CharacterRandomizer.ArmCurve customAnimationArmCurve = CharacterRandomizer.ArmCurve.Down;

    [System.NonSerialized]
    public CharacterRandomizer.ArmCurve armCurve = CharacterRandomizer.ArmCurve.Down;

    /// <summary>
    /// Only these names pass the check in PlayAnimation, so a new Animator state must also be added
    /// here or it will be rejected with a warning.
    /// </summary>
    private string[] animationStates = { "Idle", "Sit", "OneLeg", "LieDown", "Jump", "Dance", "LookLeft", "LookRight", 
"LookAround", "Wave", "WalkUp", "WalkDown", "WalkLeft", "WalkRight", "LookAround2", "HandStand", "RunInPlace", 
"JumpWeird", "Stretching", "JumpingJacksUp", "JumpingJacksDown", "DanceLame"};

    void Awake()
    {
        if (hasCustomVisuals) { armCurve = customVisualsArmCurve; }
        // When both custom flags are set and the curves differ, the animation's curve overrides
        // the visuals' curve from the line above.
        if (hasCustomVisuals && hasCustomAnimation && (customVisualsArmCurve != customAnimationArmCurve)) { armCurve = customAnimationArmCurve; }
        animator = GetComponent<Animator>();
        if (hasCustomAnimation) { currentAnimation = customAnimationName; }
    }

    void OnEnable()
    {
        if (hasCustomAnimation) { PlayAnimation(customAnimationName, -1f); }
    }

    public void DisableAnimator(string resetAnimationClipName = "DefaultLookLeft")
    {
        // Characters with a custom animation keep playing and are never frozen here.
        if (hasCustomAnimation) { return; }
        // Strips the prefix, so "DefaultLookLeft" is stored as "LookLeft".
        currentAnimation = resetAnimationClipName.Replace("Default", string.Empty);
        MiniatureTools.AnimationTools.SampleAnimation(gameObject, animator, resetAnimationClipName, 0f);
        animator.enabled = false;
    }

    public void ResetTransformations()
    {
        MiniatureTools.AnimationTools.SampleAnimation(gameObject, animator, "DefaultTransformReset", 0f);
    }

    public void PlayAnimation(string stateName, float normalizedTime = -1f)
    {
        currentAnimation = stateName;
        // The animator is enabled and currentAnimation is set before validation, so a rejected
        // name still leaves both changed.
        animator.enabled = true;
        if (string.IsNullOrEmpty(stateName))
        {
            Debug.LogWarning("Tried to play an empty animation on a character named " + gameObject.name + ".", gameObject);
            return;
        }
        if (System.Array.IndexOf(animationStates, stateName) < 0)
        {
            Debug.LogWarning("There is no animation called '" + stateName + "'! Enter something else.", gameObject);
            return;
        }
        // -1 means start at a random point, and 0.25 would start a quarter of the way through the
        // clip.
        float ran = (normalizedTime != -1f) ? normalizedTime : Random.value;
        // Non-findable characters get a random speed between 0.9 and 1.2, so their timing differs
        // from one another.
        animator.speed = isFindable ? 1f : Random.Range(0.9f, 1.2f);
        animator.Play(currentAnimation, -1, ran);
    }
}
