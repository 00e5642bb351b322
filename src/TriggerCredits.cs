/*
 * Turns a tapped object into a credits entry: a quick tap passes this component to
 * CreditsFeedback.Show, while GetName and GetRole supply its text. Awake caches the Character on
 * the same object and an array holding its TriggerSoundQuickTap, which may be null.
 */
using UnityEngine;

public class TriggerCredits : TriggerBehaviour
{
    public CreditsType creditsType;

    private BoxCollider2D boxCollider;
    public Vector3 localCenter
    {
        get
        {
            if (boxCollider == null)
                boxCollider = GetComponent<BoxCollider2D>();

            // The BoxCollider2D is looked up on first read and cached. Its 2D offset is widened to
            // a Vector3 with z set to 0.
            return boxCollider.offset;
        }
    }

    [System.NonSerialized]
    public MonoBehaviour[] componentsToRemoveInInterface;

    [System.NonSerialized]
    public Character character;
    [System.NonSerialized]
    public CreditsCircle circle;

    // Use this for initialization
    void Awake()
    {
        character = GetComponent<Character>();
        componentsToRemoveInInterface = new MonoBehaviour[] { GetComponent<TriggerSoundQuickTap>() };
    }

    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    #region Overrides
    public override bool TriggerQuickTap()
    {
        // While circle is set, every tap is refused and returns false.
        if (circle != null) return false;

        CreditsFeedback.Show(this);
        return true;
    }
    #endregion
    
    public string GetName()
    {
        return name;
    }

    public string GetRole()
    {
        // Gives the enum member's name, so SoundDesigner yields "SoundDesigner". A value with no
        // member yields its digits instead.
        return creditsType.ToString();
    }

    public enum CreditsType
    {
        Undefined = 0,
        GameDesigner = 1,
        Illustrator = 2,
        ProducerFilmmaker = 3,
        SoundDesigner = 4,
        Writer = 5,
        AssistantProgrammer = 6,
        QualityAssurance = 7,
        AwesomeSoftware = 8,
        FantasticAdvice = 9,
        OurHero = 10,
        Family = 11,
        SpecialThanks = 12,
        Translator = 13,
        Playtester = 14
    }
}
