/*
 * Wraps the Android activity behind Unity's player class so game code can ask it to show an ad.
 * Any Java failure is caught and ignored.
 */
using UnityEngine;
using System;
public class SystemCaller : SingletonNoMono<SystemCaller>  
{
	private AndroidJavaClass mJavaClass;
	private AndroidJavaObject mJavaObject;
    #region Singleton模式
	public SystemCaller()
	{
		 //获取class
		 try {
        // If this fails, for example off Android, mJavaObject stays null and DisplayAD quietly
        // does nothing.
        mJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        //获取context
        mJavaObject =  mJavaClass.GetStatic <AndroidJavaObject> ("currentActivity");

		}catch(Exception e){  

        }  
	}
    #endregion

	public void DisplayAD(string str){
		Debug.Log ("DisplayAD-str=" + str);
		try{
		// Calls the activity's Java method DisplayAD with the string as its only argument.
		mJavaObject.Call("DisplayAD",new object[]{str});    
		}catch(Exception e){     
        }
	}
}
