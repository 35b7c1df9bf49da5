/*
 * Logs each child's name, instance id, world position and rotation as one semicolon-separated
 * line, and restores a saved snapshot by name, tweening positions and setting rotations. Update
 * acts on two inspector flags, clearing each before its work, so setting a flag runs its action
 * once. Saved snapshots pair TransformNames with Transforms by index, each entry holding lines in
 * the logged format.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

  public class SaveRestoreTransforms : MonoBehaviour
  {
      public bool LogTransforms = false;
      public List<string> TransformNames;
      public List<string> Transforms;
      public string TransformToRestore;
      public bool RestoreNow;
      GameObject ThisGameObject;

      void Update()
      {

          if (LogTransforms)
          {
              LogTransforms = false;

              string s = String.Empty;
              foreach (Transform child in transform)
              {
                  s += child.gameObject.name + ";";
                  s += child.gameObject.GetInstanceID() + ";";
                  s += child.transform.position.x.ToString(CultureInfo.InvariantCulture) + "," + child.transform.position.y.ToString(CultureInfo.InvariantCulture) + "," + child.transform.position.z.ToString(CultureInfo.InvariantCulture) + ";";
                  s += child.transform.rotation.x.ToString(CultureInfo.InvariantCulture) + "," + child.transform.rotation.y.ToString(CultureInfo.InvariantCulture) + "," + child.transform.rotation.z.ToString(CultureInfo.InvariantCulture) + "," + child.transform.rotation.w.ToString(CultureInfo.InvariantCulture) + ";";
                  s += "\r\n";
              }

              Debug.Log(s);
          }

          if (RestoreNow)
          {
              RestoreNow = false;
              Restore(TransformToRestore);
          }
      }

      void Restore(string TransformName)
      {

          // Only the first name equal to TransformName is restored; with no match nothing changes.
          for (int index = 0; index <= (TransformNames.Count-1); index++)
           {
               if (TransformNames[index] == TransformName)
               {
                  string[] lines = @Transforms[index].Split('\n');

                  int lineindex = 0;
                  // Lines pair with children by order, not by name or id, so the snapshot needs at
                  // least as many lines as there are children, in the same order.
                  foreach (Transform child in transform)
                  {
                      string[] columns = @lines[lineindex].Split(';');
                      string[] floats = @columns[2].Split(',');
                      // Position moves to the saved world point over 0.75 seconds, while rotation
                      // below is set at once.
                      iTween.MoveTo(child.gameObject,
                          iTween.Hash(
                              "position", new Vector3(float.Parse(floats[0], CultureInfo.InvariantCulture), float.Parse(floats[1], CultureInfo.InvariantCulture), float.Parse(floats[2], CultureInfo.InvariantCulture)),
                              "time", .75f,
                              "easetype", "easeOutSine",
                              "islocal", false)
                              );

                      floats = @columns[3].Split(',');
                      child.rotation = new Quaternion(float.Parse(floats[0], CultureInfo.InvariantCulture), float.Parse(floats[1], CultureInfo.InvariantCulture), float.Parse(floats[2], CultureInfo.InvariantCulture), float.Parse(floats[3], CultureInfo.InvariantCulture));

                      lineindex++;
                  }


                  break;
                  
               }
           }


      } 
  }
