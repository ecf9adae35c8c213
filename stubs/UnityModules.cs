// Stand-in for Unity's scene loading and pointer events.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Only clears all objects, at once; Unity loads the scene's objects.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            EngineHost.Objects.Clear();
            EngineHost.SceneName = sceneName;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector3 position;
    }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}
