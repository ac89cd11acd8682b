/*
 * Plays a one-shot equipment upgrade effect. Display loads the effect prefab asynchronously and
 * creates an instance under the given parent, enlarged 1.5 times. When the prefab's animation
 * finishes, the instance is destroyed and the prefab is unloaded.
 */
using UnityEngine;

public class EquipUpgradeEffect : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}


    public static void Display(GameObject parent)
    {
        // Runs only after loading completes, so the parent must still exist at that point.
        var loadHandler = new Common.GlobalUtils.OnGameObjectLoadComplete(o =>
        {
            var effectObj = Instantiate(o) as GameObject;
            effectObj.transform.parent = parent.transform;



            var pos = Vector3.zero;
            pos.z = -20;
            effectObj.transform.localPosition = pos;

            effectObj.transform.localScale = Vector3.one*1.5f;


            var animaHandler = effectObj.GetComponentInChildren<AnimationHandler>();
            animaHandler.onPlayComplete = () =>
            {
                Destroy(effectObj);

                // The path must stay identical to the one passed to LoadGameObject below.
                Common.GlobalUtils.UnloadGameObject("Prefab/Component/Anim/EquipUpgradeEffect", true);

            };

        });


        Common.GlobalUtils.LoadGameObject("Prefab/Component/Anim/EquipUpgradeEffect", loadHandler, true);
    }

}
