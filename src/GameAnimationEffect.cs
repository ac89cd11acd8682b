/*
 * Plays one-shot sprite animations as overlays. Static helpers load a prefab asynchronously behind
 * a waiting indicator, and an instance whose sprite animation has finished destroys and unloads
 * its own GameObject.
 */
using UnityEngine;

public class GameAnimationEffect : MonoBehaviour {

	public UISpriteAnimation AnimationComp;

	void Awake()
	{
	}

	void Start()
	{
	}

	void Update () {
		// Without an animation component, the object is never removed.
		if(AnimationComp == null) return;
		if(AnimationComp.isPlaying) return;

		Destroy(this.gameObject);
        // Destroy takes effect at the end of the frame, so the reference can still be used for
        // unloading here.
        ResourceLoader.UnloadImmediate(this.gameObject);
	}

	public static void PlayConstructionUpgradeAnim()
	{
        Waiting.Display();
        ResourceLoader.LoadAsync("UpgradeConstruction", (o) =>
		{
            Waiting.RemoveAll();
			GameObject anim = Instantiate(o) as GameObject;
			// Each helper parents the instance to the stretch root, doubles its scale and centers
			// it on the reward window position.
			anim.transform.parent = Common.GlobalUtils.GetStretchGameObject().transform;
            anim.transform.localScale = Vector3.one * 2;
            anim.transform.localPosition = Common.Constants.REWARD_WINDOW_CENTER;
		});
	}

	public static void PlayPlayerUpgradeAnim()
	{
        Waiting.Display();
		ResourceLoader.LoadAsync( "UpgradePlayer", (o)=>
        {
            Waiting.RemoveAll();
            GameObject anim = Instantiate(o) as GameObject;
            anim.transform.parent = Common.GlobalUtils.GetStretchGameObject().transform;
            anim.transform.localScale = Vector3.one * 2;
            anim.transform.localPosition = Common.Constants.REWARD_WINDOW_CENTER;
        });
	}

	public static void PlayHeroSynthesisAnim()
	{
        Waiting.Display();
		ResourceLoader.LoadAsync( "SynthesizeHero", (o)=>
        {
            Waiting.RemoveAll();
            GameObject anim = Instantiate(o) as GameObject;
            anim.transform.parent = Common.GlobalUtils.GetStretchGameObject().transform;
            anim.transform.localScale = Vector3.one * 2;
            anim.transform.localPosition = Common.Constants.REWARD_WINDOW_CENTER;
        });
	}
}
