using UnityEngine;
using UnityEditor;
using UnityEditor.Callbacks;


#if UNITY_IOS
using UnityEditor.iOS.Xcode;
#endif

public class IOSInterface {

    public IOSInterface()
    {           
    }
}
