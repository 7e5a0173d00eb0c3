using UnityEngine;
using UnityEngine.UI;


public class FloatingText : MonoBehaviour 
{
    public Animator animator;
    private Text damageText;

    // Use this for initialization
    void Start()
    {
        // Reads layer 0's current clip in Start. If no clip is playing yet, the array is empty and
        // indexing throws.
        AnimatorClipInfo[] clipInfo = animator.GetCurrentAnimatorClipInfo(0);
        // A clip shorter than 0.1s gives a negative delay, which destroys the popup at once.
        Destroy(gameObject, clipInfo[0].clip.length -0.1f );
    } //we make sure to kill our text component just before our animation ends

    //this function sets our text
    public void SetText(string text)
    {
        // The Text must sit on the same object as the Animator. This works before Start, so it can
        // be called right after Instantiate.
        damageText = animator.GetComponent<Text>();
        damageText.text = text;
    }
}
