/*
 * Builds the bundled-content folder path from the app data folder, choosing a suffix by the
 * running platform.
 */
using UnityEngine;

  public class Pathing
  {
    public static string AppDataPath
    {
        get { return Application.dataPath; }
    }

    public static string AppContentDataUri
    {
        get
        {
            // iPhone gets "/Raw", Android the "assets" folder inside its package file; every other
            // platform falls through to "/StreamingAssets".
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                return AppDataPath + "/Raw";
            }
            if (Application.platform == RuntimePlatform.Android)
            {
                return "jar:file://" + AppDataPath + "!/assets";
            }

            return AppDataPath + "/StreamingAssets";
        }
    }
  }
