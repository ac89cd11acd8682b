/*
 * Runs at most one tutorial guide. Starting a lesson destroys any current guide object,
 * instantiates the guide prefab under the stretch anchor, and sets the guide's type and step.
 */
using Common;
using UnityEngine;

namespace UI.Guide
{
    /// <summary>
    /// Starts tutorial lessons, one at a time.
    /// </summary>
    public class LessonManager
    {
        public UserGuide Current { get; private set; }

        public void StartLesson(UserGuide.GuideType type, int step)
        {
            if (Current != null)
                Object.Destroy(Current.gameObject);
            var go = (GameObject)Object.Instantiate(Resources.Load("Prefab/Guide/UserGuide"));
            GlobalUtils.AddGameObjectChild(go, GlobalUtils.GetStretchGameObject(), true);
            Current = go.GetComponent<UserGuide>();
            Current.Type = type;
            Current.Step = step;
        }
    }
}
