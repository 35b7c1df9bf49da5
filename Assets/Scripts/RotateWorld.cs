/*
 * Turns the Direction text into a rotation axis vector once, at start.
 */
using UnityEngine;

  public class RotateWorld : MonoBehaviour
  {
      Vector3 RotateDirection;
      public float RotationSpeed = 30f;
      public string Direction = "up";

      private void Start()
      {
          // Any Direction other than these four leaves RotateDirection at its zero default.
          if (Direction == "up") RotateDirection = -Vector3.up;
          if (Direction == "down") RotateDirection = Vector3.up;
          if (Direction == "left") RotateDirection = -Vector3.left;
          if (Direction == "right") RotateDirection = -Vector3.right;
      }

  }
