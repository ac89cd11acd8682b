/*
 * Stays alive across scenes. It treats the Escape key as a back action and plays a particle burst
 * where a touch begins, stopping the effect while interaction is off or time is stopped.
 */
using UnityEngine;

public class TouchEffect : MonoBehaviour {

	public ParticleSystem Effect;
	private Vector3 _touchPosition;

    /// <summary>
    /// Called when the script instance is being loaded.
    /// </summary>
    void Awake()
    {
		DontDestroyOnLoad(this.gameObject);

		Effect.Stop();
		_touchPosition = new Vector2(0,0);
    }

	/// <summary>
	/// Update is called every frame, if the MonoBehaviour is enabled.
	/// </summary>
	void Update()
	{
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            
            // Escape first closes an open confirm popup. Next, when interaction is allowed, it
            // returns to the main page from any other page. Only otherwise does it ask to quit.
            if (PopupSystemConfirm.Instance != null)
            {
                PopupSystemConfirm.Dispose();
                return;
            }

            GameLog.Log("Current Game Status = " + Common.GlobalData.Status);

            if (Common.GlobalData.AllowInteractive && Navigation.Instance != null && Navigation.currentPageName != "Prefab/MainPage/MainPage")
            {
                MessageBox.RemoveAutoClosable();

                Navigation.Instance.DisplayMainPage();
                return;
            }

            GLUtils.PopupQuit((button) =>
            {
                // In the quit popup, OK just closes it; any other button quits.
                if (button == MessageBox.ButtonType.OK)
                {
                    PopupSystemConfirm.Dispose();
                }
                else
                {
                    OnQuitClicked();
                }

            }, null);
        }

        if (!Common.GlobalData.AllowInteractive || Time.timeScale <= float.Epsilon)
        {
            if (Effect.isPlaying) Effect.Stop();
            return;
        }

		if(Input.touchCount > 0)
		{
			if(Input.GetTouch(0).phase == TouchPhase.Began)
			{
				Vector3 lastPos = Effect.gameObject.transform.position;

				_touchPosition = Camera.main.ScreenToWorldPoint( Input.GetTouch(0).position );
				// The effect sits at the touch's world point, pushed back along z by 95% of the
				// far clip plane, for example 950 units for a far plane of 1000. A repeat touch at
				// that spot while the effect is playing is ignored.
				if(lastPos == _touchPosition + new Vector3(0,0, - Camera.main.farClipPlane * 0.95f) && Effect.isPlaying) return;

				Effect.gameObject.transform.position = _touchPosition + new Vector3(0,0, - Camera.main.farClipPlane * 0.95f);
				Effect.Play();
			}
		}
	}

    private void OnQuitClicked() {
        Application.Quit();
    }
}
