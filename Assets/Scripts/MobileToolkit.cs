/*
 * Mirrors object selection and active state from the desktop to the device in debug mode. When
 * other code sets the static selectedObject while connected, Update sends it once as a
 * newline-separated command message through ClientServer, then clears the selection. The receiver
 * splits the message into lines and then comma tokens. A "Select GameObject" line picks an object
 * by name, active or switched off itself, and a later "Set Active" line toggles that object. The
 * handlers subscribe to ClientServer's static events in Start and unsubscribe in OnDestroy.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class MobileToolkit: MonoBehaviour
{
    public static GameObject selectedObject;
    private GameObject selectedObjectOnMobileDevice;
    

    void Start()
    {
        // Server-to-peer messages go to the mobile handler, and client-to-server messages go to
        // the desktop handler.
        ClientServer.ReceiveInfoFromServerEvent += ReceiveInfoFromMobileDevice;
        ClientServer.ReceiveInfoFromClientEvent += ReceiveInfoFromDesktopComputer;
    }
    
    /// <summary>
    /// The events are static, so without unsubscribing they would keep calling into a destroyed
    /// component.
    /// </summary>
    void OnDestroy()
    {
        //De-register from events
        ClientServer.ReceiveInfoFromServerEvent -= ReceiveInfoFromMobileDevice;
        ClientServer.ReceiveInfoFromClientEvent -= ReceiveInfoFromDesktopComputer;
    }
    
    void Update() 
    {
        if(GameEngine.StaticDebugMode && ClientServer.connected && selectedObject != null)
        {
            DuplicateGameObjectOnDevice(selectedObject);
        }
    }

    void DuplicateGameObjectOnDevice(GameObject objectToDuplicate)
    {
        Debug.Log("Duplicate GameObject On Device:" + objectToDuplicate.name);
        string messageStart = string.Empty;
        // An active object named Cube produces "Select GameObject,Cube\nSet Active True\n". The
        // selection line comes first so the state line acts on that object.
        messageStart += "Select GameObject," + objectToDuplicate.name + "\n";
        if(objectToDuplicate.activeSelf)
        {
            messageStart += "Set Active True\n";
        }
        else
        {
            messageStart += "Set Active False\n";
        }
        ClientServer.Instance.SendInfoToServer(messageStart);
        // Clearing the selection stops Update from resending the same message every frame.
        selectedObject = null;
    }
    
    void ReceiveInfoFromMobileDevice(string messageFromDevice)
    {
        Debug.Log("ReceiveInfoFromMobileDevice");
        // The trailing newline yields an empty last command, which matches no handled token.
        string[] commands = Regex.Split(messageFromDevice, "\n");
        
        foreach(string command in commands)
        {
            Debug.Log("Processing mobile command:" + command);
             ProcessMobileCommand(command);
        }
    }
    
    void ReceiveInfoFromDesktopComputer(string messageFromDesktop)
    {
        Debug.Log("ReceiveInfoFromDesktopComputer");
        string[] commands = Regex.Split(messageFromDesktop, "\n");
        
        foreach(string command in commands)
        {
            Debug.Log("Processing desktop command:" + command);
             ProcessDesktopCommand(command);
        }
    }
    
    void ProcessMobileCommand(string command)
    {
        string[] tokens = Regex.Split(command, ",");
        if(tokens[0] == string.Empty)
        {
        }
    }
    
    void ProcessDesktopCommand(string command)
    {
        string[] tokens = Regex.Split(command, ",");

        if(tokens[0] == "Select GameObject")
        {
            // FindObjectsOfTypeAll also returns inactive objects and assets. The activeInHierarchy
            // test limits the search to active scene objects, and the activeSelf test adds those
            // switched off themselves, as Set Active False leaves them, so they can be switched on
            // again. The first name match wins; if nothing matches, nothing is selected.
            selectedObjectOnMobileDevice = null;
            GameObject[] allObjects = FindObjectsOfTypeAll(typeof(GameObject)) as GameObject[];
            foreach(GameObject tempObject in allObjects)
            {
                // An object name containing a comma is split across tokens, so tokens[1] holds
                // only its first part.
                if((tempObject.activeInHierarchy || !tempObject.activeSelf) && tempObject.name == tokens[1])
                {
                    Debug.Log ("Selecting Gameobject:" + tempObject.name);
                    selectedObjectOnMobileDevice = tempObject;
                    break;
                }
            }
        }
        
        if(tokens[0] == "Set Active True" && selectedObjectOnMobileDevice != null)
        {
            Debug.Log("Set Active True");
            selectedObjectOnMobileDevice.SetActive(true);
        }
        
        if(tokens[0] == "Set Active False" && selectedObjectOnMobileDevice != null)
        {
            Debug.Log("Set Active False");
            selectedObjectOnMobileDevice.SetActive(false);
        }
    }
}
