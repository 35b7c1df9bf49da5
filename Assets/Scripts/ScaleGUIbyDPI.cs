/*
 * Scales the object in x and y by screen dpi over 150, capped at 1.5.
 */
using UnityEngine;

  public class ScaleGUIbyDPI : MonoBehaviour
  {
      void Start()
      {
          float dpi = 150f;
          if (Screen.dpi > 0)
          {
              dpi = Screen.dpi;
          }

          float newscale = dpi / 150f;
          // For example, 300 dpi gives 2.0, which is clamped to 1.5.
          if (newscale > 1.5f) newscale = 1.5f;

          transform.localScale = new Vector3(newscale, newscale, 1.0f);
      }


      void Update()
      {
      }
  }
