// Stand-in for Unity's UI and EventSystems (part of the Unity engine stand-in): buttons with their
// click listeners, texts, images and the drag handler interfaces; nothing is drawn.
using System;

namespace UnityEngine.UI
{
  public class Button : MonoBehaviour
  {
    public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();

    public class ButtonClickedEvent
    {
      Action listeners;
      public void AddListener(Action a) { listeners += a; }
      public void RemoveListener(Action a) { listeners -= a; }
      public void Invoke() { listeners?.Invoke(); }
    }
  }

  public class Text : MonoBehaviour { public string text = ""; }
  public class Image : MonoBehaviour { }
  public class RawImage : MonoBehaviour { public Texture texture; }
}

namespace UnityEngine.EventSystems
{
  public class UIBehaviour : MonoBehaviour { }
  public class PointerEventData { public Vector2 delta; }
  public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
  public interface IDragHandler { void OnDrag(PointerEventData eventData); }
  public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}
