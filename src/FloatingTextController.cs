using UnityEngine;
using UnityEngine.UI;

namespace Completed { 
public class FloatingTextController : MonoBehaviour
	{
//we need to create another instance of our floating text
//so we create a floatingText object that will hold this class information
private static FloatingText popupText;
private static FloatingText floatingText;
private static GameObject popupTextElement;

private static GameObject canvas;

public static void Initialize ()
{
}


/// <summary>
/// Loads the prefab and edits its children before instantiating, so the sprite and animator set
/// here are written onto the shared prefab asset and carried into this copy. Every later popup
/// starts from whatever the last call left there.
/// </summary>
public static void CreateFloatingTextDamage (string text, Vector3 location)
{
	// Looked up by name on every call. If no object named "PlayerUIText" exists, canvas is null
	// and SetParent below throws.
	canvas = GameObject.Find("PlayerUIText");

  //we get a reference to our Popuptext prefab
  popupTextElement = Resources.Load<GameObject>("PopupTextParent");
  //and one instance of the floatingtext component (we will use this to instantiate the prefab)
  popupText = Resources.Load<FloatingText>("PopupTextParent");

	// Both children must exist under the prefab root with exactly these names, or Find returns
	// null and .gameObject throws.
	GameObject ImageTextElement = popupTextElement.transform.Find("Image").gameObject;
	GameObject TextElement = popupTextElement.transform.Find("PopupText").gameObject;

	// The "AttackImage" resource must carry a SpriteRenderer, since only its sprite is copied into
	// the UI Image.
	ImageTextElement.GetComponent<Image>().sprite = Resources.Load<SpriteRenderer>("AttackImage").sprite;
  	TextElement.GetComponent<Animator>().runtimeAnimatorController = Resources.Load("PopupTextRed") as RuntimeAnimatorController;
    //next we create a copy from our floating text component (which is actually a copy from the Prefab) we no longer work with the prefab
    FloatingText instance = Instantiate(popupText);
    //here we set the parent of our floatingText, if we don't do this the copy would not apear on our UI
    //the false part defines if our object should keep its scale or not
    instance.transform.SetParent(canvas.transform, false); //make sure to add the transform, if you don't the parent will not be set
	
	// Maps the viewport position (0..1) to the canvas's local space, whose origin is the centre.
	// For example, a canvas 800 wide with viewport x 0.75 gives 0.75*800 - 400 = 200. This only
	// lines up when the canvas pivot is centred and sizeDelta equals its real size.
	RectTransform CanvasRect = canvas.GetComponent<RectTransform> ();
	// Only x and y are kept. The z from WorldToViewportPoint is dropped, so a point behind the
	// camera is still placed.
	Vector2 ViewportPosition = Camera.main.WorldToViewportPoint (location);
	
	Vector2 WorldObject_ScreenPosition=new Vector2(
		((ViewportPosition.x*CanvasRect.sizeDelta.x)-(CanvasRect.sizeDelta.x*0.5f)),(ViewportPosition.y*CanvasRect.sizeDelta.y)-(CanvasRect.sizeDelta.y*0.5f));
	
	
	//now you select where the position of the text should appear (for now our enemy transform)
	instance.transform.localPosition = WorldObject_ScreenPosition;

    //finally we set the text for our floatingText Component on the prefab
    instance.GetComponent<FloatingText>().SetText(text);
}



/// <summary>
/// Same steps as the damage popup, with the gold sprite and the yellow animator. It also writes
/// both onto the shared prefab before copying.
/// </summary>
public static void CreateFloatingTextGold (string text, Vector3 location)
{
	canvas = GameObject.Find("PlayerUIText");
	
	//we get a reference to our Popuptext prefab
	popupTextElement = Resources.Load<GameObject>("PopupTextParent");
	//and one instance of the floatingtext component (we will use this to instantiate the prefab)
	popupText = Resources.Load<FloatingText>("PopupTextParent");
	
	GameObject ImageTextElement = popupTextElement.transform.Find("Image").gameObject;
	GameObject TextElement = popupTextElement.transform.Find("PopupText").gameObject;
	
	// The "GoldImage" resource must carry a SpriteRenderer.
	ImageTextElement.GetComponent<Image>().sprite = Resources.Load<SpriteRenderer>("GoldImage").sprite;
	TextElement.GetComponent<Animator>().runtimeAnimatorController = Resources.Load("PopupTextYellow") as RuntimeAnimatorController;
	//next we create a copy from our floating text component (which is actually a copy from the Prefab) we no longer work with the prefab
	FloatingText instance = Instantiate(popupText);
	//here we set the parent of our floatingText, if we don't do this the copy would not apear on our UI
	//the false part defines if our object should keep its scale or not
	instance.transform.SetParent(canvas.transform, false); //make sure to add the transform, if you don't the parent will not be set
	
	// Centre-origin conversion, as in the damage popup. Viewport (0.5, 0.5) lands at (0, 0).
	RectTransform CanvasRect = canvas.GetComponent<RectTransform> ();
	Vector2 ViewportPosition = Camera.main.WorldToViewportPoint (location);
	
	Vector2 WorldObject_ScreenPosition=new Vector2(
		((ViewportPosition.x*CanvasRect.sizeDelta.x)-(CanvasRect.sizeDelta.x*0.5f)),(ViewportPosition.y*CanvasRect.sizeDelta.y)-(CanvasRect.sizeDelta.y*0.5f));
	
	
	//now you select where the position of the text should appear (for now our enemy transform)
	instance.transform.localPosition = WorldObject_ScreenPosition;
	
	//finally we set the text for our floatingText Component on the prefab
	instance.GetComponent<FloatingText>().SetText(text);
}



/// <summary>
/// Same steps as the damage popup, with the experience sprite and the green animator.
/// </summary>
public static void CreateFloatingTextExperience (string text, Vector3 location)
{
	canvas = GameObject.Find("PlayerUIText");
	
	//we get a reference to our Popuptext prefab
	popupTextElement = Resources.Load<GameObject>("PopupTextParent");
	//and one instance of the floatingtext component (we will use this to instantiate the prefab)
	popupText = Resources.Load<FloatingText>("PopupTextParent");
	
	GameObject ImageTextElement = popupTextElement.transform.Find("Image").gameObject;
	GameObject TextElement = popupTextElement.transform.Find("PopupText").gameObject;
	
	// The "ExperienceImage" resource must carry a SpriteRenderer.
	ImageTextElement.GetComponent<Image>().sprite = Resources.Load<SpriteRenderer>("ExperienceImage").sprite;
	TextElement.GetComponent<Animator>().runtimeAnimatorController = Resources.Load("PopupTextGreen") as RuntimeAnimatorController;
	//next we create a copy from our floating text component (which is actually a copy from the Prefab) we no longer work with the prefab
	FloatingText instance = Instantiate(popupText);
	//here we set the parent of our floatingText, if we don't do this the copy would not apear on our UI
	//the false part defines if our object should keep its scale or not
	instance.transform.SetParent(canvas.transform, false); //make sure to add the transform, if you don't the parent will not be set
	
	// Centre-origin conversion, as in the damage popup.
	RectTransform CanvasRect = canvas.GetComponent<RectTransform> ();
	Vector2 ViewportPosition = Camera.main.WorldToViewportPoint (location);
	
	Vector2 WorldObject_ScreenPosition=new Vector2(
		((ViewportPosition.x*CanvasRect.sizeDelta.x)-(CanvasRect.sizeDelta.x*0.5f)),(ViewportPosition.y*CanvasRect.sizeDelta.y)-(CanvasRect.sizeDelta.y*0.5f));
	
	
	//now you select where the position of the text should appear (for now our enemy transform)
	instance.transform.localPosition = WorldObject_ScreenPosition;
	
	//finally we set the text for our floatingText Component on the prefab
	instance.GetComponent<FloatingText>().SetText(text);
}

/// <summary>
/// Same steps as the damage popup. It reuses the red animator, so life-loss and damage popups
/// differ only by sprite.
/// </summary>
public static void CreateFloatingTextLife (string text, Vector3 location)
{
	canvas = GameObject.Find("PlayerUIText");
	
	//we get a reference to our Popuptext prefab
	popupTextElement = Resources.Load<GameObject>("PopupTextParent");
	//and one instance of the floatingtext component (we will use this to instantiate the prefab)
	popupText = Resources.Load<FloatingText>("PopupTextParent");
	
	GameObject ImageTextElement = popupTextElement.transform.Find("Image").gameObject;
	GameObject TextElement = popupTextElement.transform.Find("PopupText").gameObject;
	
	// The "LifeImage" resource must carry a SpriteRenderer.
	ImageTextElement.GetComponent<Image>().sprite = Resources.Load<SpriteRenderer>("LifeImage").sprite;
	TextElement.GetComponent<Animator>().runtimeAnimatorController = Resources.Load("PopupTextRed") as RuntimeAnimatorController;
	//next we create a copy from our floating text component (which is actually a copy from the Prefab) we no longer work with the prefab
	FloatingText instance = Instantiate(popupText);
	//here we set the parent of our floatingText, if we don't do this the copy would not apear on our UI
	//the false part defines if our object should keep its scale or not
	instance.transform.SetParent(canvas.transform, false); //make sure to add the transform, if you don't the parent will not be set
	
	// Centre-origin conversion, as in the damage popup.
	RectTransform CanvasRect = canvas.GetComponent<RectTransform> ();
	Vector2 ViewportPosition = Camera.main.WorldToViewportPoint (location);
	
	Vector2 WorldObject_ScreenPosition=new Vector2(
		((ViewportPosition.x*CanvasRect.sizeDelta.x)-(CanvasRect.sizeDelta.x*0.5f)),(ViewportPosition.y*CanvasRect.sizeDelta.y)-(CanvasRect.sizeDelta.y*0.5f));
	
	
	//now you select where the position of the text should appear (for now our enemy transform)
	instance.transform.localPosition = WorldObject_ScreenPosition;
	
	//finally we set the text for our floatingText Component on the prefab
	instance.GetComponent<FloatingText>().SetText(text);
}

}
}
