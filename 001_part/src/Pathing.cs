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
            // iPhone and Android both get "/Raw"; every other platform falls through to
            // "/StreamingAssets".
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                return AppDataPath + "/Raw";
            }
            if (Application.platform == RuntimePlatform.Android)
            {
                return AppDataPath + "/Raw";
            }

            return AppDataPath + "/StreamingAssets";
        }
    }
  }
