using UnityEngine;

/// <summary>
/// Make a character play another animation when tapped.
/// </summary>
public class TriggerCharacterAnimation : TriggerBehaviour
{
    //The character we should animate.
    public Character[] characters;
    
    //The original state of the object + its character, so we can switch back to this in the future.
    private CharacterAnimationState[] originalCharacterState;
    private bool currentlySwapped;

    //An array of possible animation
    public ReplacementAnimation[] animations;
    
    //Should this trigger only happen once?
    public bool triggerOnce = true;

    //Should this animation swap back to its original animation?
    [HideWhenTrue("triggerOnce")]
    public bool swapBack = true;
    
    //The cooldown on this animation (only when triggerOnce = false)
    [HideWhenTrue("triggerOnce")]
    public float cooldown = 4f;

    //The last time this was triggered.
    private float lastTriggeredTime = -1f;

    //Make sure we have all the information we need.
    private void Start()
    {
        bool showWarning = animations == null || animations.Length == 0;
        
        //Then, loop through the animations and check whether we have a name for it + at least 1 arm!
        if (!showWarning)
        {
            for (int i = 0; i < animations.Length; i++)
            {
                if (string.IsNullOrEmpty(animations[i].stateName) || animations[i].replacementArms == null ||
                    animations[i].replacementArms.Length == 0)
                {
                    showWarning = true;
                }
            }
        }

        //If not, show warning message.
        if (showWarning)
        {
            Debug.LogWarning("This character animation trigger hasn't been filled in properly.", gameObject);
            enabled = false;
        }
        
    }

    /// <summary>
    /// When triggered.
    /// </summary>
    /// <returns>Whether the trigger actually happened</returns>
    public override bool TriggerQuickTap()
    {
        //Return to cancel if we only need to trigger once and we already did.
        //Or if we still have cooldown.
        if ((triggerOnce && lastTriggeredTime > 0)
            || (!triggerOnce && Time.time < lastTriggeredTime + cooldown))
        {
            return false;
        }
        else if (swapBack && currentlySwapped)
        {
            TriggerAnimationBack();
        }
        else
        {
            TriggerAnimation();
        }

        return true;
    }

    /// <summary>
    /// Trigger an animation.
    /// </summary>
    public void TriggerAnimation()
    {
        //Set up + save the original state.
        if (swapBack && (originalCharacterState == null || originalCharacterState.Length == 0))
        {
            //Create states of all characters.
            originalCharacterState = new CharacterAnimationState[characters.Length];

            //Loop + set.
            for (int i = 0; i < characters.Length; i++)
            {
                //Initialize.
                originalCharacterState[i] = new CharacterAnimationState();

                //Set.
                originalCharacterState[i].animatorEnabled = characters[i].GetComponent<Animator>().enabled;
                originalCharacterState[i].animationName = !string.IsNullOrEmpty(characters[i].currentAnimation)
                    ? characters[i].currentAnimation
                    : "Idle";
                originalCharacterState[i].leftArm = characters[i].armL.sprite;
                originalCharacterState[i].rightArm = characters[i].armR.sprite;
                originalCharacterState[i].armCurve = characters[i].armCurve;
            }
        }

        //We're swapping.
        lastTriggeredTime = Time.time;
        currentlySwapped = true;
        currentValue = 1;

        //Play state for each. 
        for (int i = 0; i < characters.Length; i++)
        {
            //Pick an animation.
            int animation = Random.Range(0, animations.Length);
            
            //Skip if we're already playing this animation.
            if (characters[i].currentAnimation == animations[animation].stateName)
                continue;
            
            //Skip if the character doesn't have the same arm curve.
            if (characters[i].armCurve != animations[animation].armCurve &&
                characters[i].hasCustomVisuals)
            {
                Debug.LogWarning("Couldn't trigger animation for "+ characters[i].gameObject.name +" because the arm curve is different.", characters[i].gameObject);
                continue;
            }
            
            //If we have another arm curve, change the characters arms! 
            if (characters[i].armCurve != animations[animation].armCurve)
            {
                //Yes, arms are being swapped.
                if (originalCharacterState != null && i < originalCharacterState.Length)
                    originalCharacterState[i].armsSwapped = true;
                
                //Pick one, and set it to both!
                Sprite arms = animations[animation].replacementArms[Random.Range(0, animations[animation].replacementArms.Length)];
                characters[i].armL.sprite = arms;
                characters[i].armR.sprite = arms;
                
                //Random chance to have a completely different arms to each other.
                float differentArmsChance = 0.3f;
                if (CharacterRandomizer.instance != null)
                {
                    differentArmsChance = CharacterRandomizer.instance.differentArmsChance;
                }

                if (Random.value < differentArmsChance)
                {
                    if (Random.value < .5f)
                    {
                        characters[i].armL.sprite = animations[animation].replacementArms[
                            UnityEngine.Random.Range(0, animations[animation].replacementArms.Length)];
                    }
                    else
                    {
                        characters[i].armR.sprite = animations[animation].replacementArms[
                            UnityEngine.Random.Range(0, animations[animation].replacementArms.Length)];
                    }
                }

                //Set the arm curve.
                characters[i].armCurve = animations[animation].armCurve;
            }

            //Play the chosen pose.
            characters[i].PlayAnimation(animations[animation].stateName, -1f);
        }
    }

    

    /// <summary>
    /// Trigger animation back so everyone goes back.
    /// </summary>
    public void TriggerAnimationBack()
    {
        lastTriggeredTime = Time.time;
        currentlySwapped = false;
        currentValue = 0;
        
        //If we have no original state, no need to continue.
        if (originalCharacterState == null) return;
        
        //Play state for each.
        for (int i = 0; i < characters.Length; i++)
        {
            //Skip if we're already playing this state.
            if (characters[i].currentAnimation == originalCharacterState[i].animationName)
                continue;
            
            
            //Swap our the arms too!
            if (originalCharacterState[i].armsSwapped)
            {
                characters[i].armCurve = originalCharacterState[i].armCurve;
                characters[i].armL.sprite = originalCharacterState[i].leftArm;
                characters[i].armR.sprite = originalCharacterState[i].rightArm;
            }

            //Set back in the original state!
            if (originalCharacterState[i].animatorEnabled)
            {
                characters[i].PlayAnimation(originalCharacterState[i].animationName, -1f);
            }
            else
            {
                characters[i].DisableAnimator("Default"+originalCharacterState[i].animationName);
            }
        }
    }

    //When selected, draw a gizmos of a circle + line illustrating the area of the trigger.
    private void OnDrawGizmosSelected()
    {
        if (characters == null || characters.Length == 0)
            return;
        
        Gizmos.color = Color.yellow;
        foreach (var character in characters)
        {
            Gizmos.DrawWireSphere(character.transform.position, .1f);
        }
    }

    //A server (really overkill) for caching the original character state.
    private class CharacterAnimationState
    {
        public Sprite leftArm;
        public Sprite rightArm;
        
        //If no, we don't want to enable the animator again.
        public bool animatorEnabled = true;
        
        //Did we change our arms?
        public bool armsSwapped = false;

        //Default values just in case something goes wrong.
        public string animationName = "Idle";
        public CharacterRandomizer.ArmCurve armCurve = CharacterRandomizer.ArmCurve.Down;
    }

    /// <summary>
    /// A server for each animation option for the character.
    /// For each animation, we make sure we also have the correct arms for it.
    /// </summary>
    [System.Serializable]
    public class ReplacementAnimation
    {
        public CharacterRandomizer.ArmCurve armCurve;
        public Sprite[] replacementArms;
        public string stateName = "Dance";
    }
}
