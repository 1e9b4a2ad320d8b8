/*
 * Bridges game code to a Java class in an Android plugin through Unity's AndroidJavaClass, one
 * static method per native action. Each method creates a fresh class handle and calls one static
 * Java method by name, passing arguments such as a URL, score or leaderboard id. The ad, URL and
 * more-apps calls catch any exception and log only the action name, so callers never see a
 * failure. The sign-in, sign-out, score and leaderboard calls have no try block, so their
 * exceptions reach the caller.
 */
using UnityEngine;
using System;

public class NativeHandler{
	
	public static void ShowInterstitialAd(){
		try{
			// A new handle is built on every call and nothing is cached between calls.
			AndroidJavaClass jc = new AndroidJavaClass("com.ixmelix.unity.NativeHandler");
			if(jc != null){
				jc.CallStatic("showInterstitial");
			}
		}catch (Exception e){
			// The exception is not logged; only the Java method name is written.
			Debug.Log("showInterstitial");
		}
	}
	
	public static void GoToUrl(string url){
		try{
			AndroidJavaClass jc = new AndroidJavaClass("com.ixmelix.unity.NativeHandler");
			if(jc != null){
				jc.CallStatic("goToUrl", url);
			}
		}catch (Exception e){
			// The requested URL is appended to the log tag so the failed target is visible.
			Debug.Log("goToUrl" + url);
		}
	}
	
	public static void ShowHouseInterstitial(){
		try{
			AndroidJavaClass jc = new AndroidJavaClass("com.ixmelix.unity.NativeHandler");
			if(jc != null){
				jc.CallStatic("showHouseInterstitial");
			}
		}catch (Exception e){
			Debug.Log("showHouseInterstitial");
		}
	}
	
	public static void ShowMoreApps(){
		try{
			AndroidJavaClass jc = new AndroidJavaClass("com.ixmelix.unity.NativeHandler");
			if(jc != null){
				// The C# name ShowMoreApps maps to the Java method goToMoreApps.
				jc.CallStatic("goToMoreApps");
			}
		}catch (Exception e){
			Debug.Log("goToMoreApps");
		}
	}


	
	public static void signIn(){

		// Unlike the methods above, this block has no try, so a failure to reach the Java class
		// propagates to the caller.
		AndroidJavaClass jc = new AndroidJavaClass("com.ixmelix.unity.NativeHandler");
		if(jc != null){
			jc.CallStatic("signIn");
		}

	}
	
	public static void signOut(){
		AndroidJavaClass jc = new AndroidJavaClass("com.ixmelix.unity.NativeHandler");
		if(jc != null){
			jc.CallStatic("signOut");
		}
	}
	
	
	public static void submitScore(long score, string leaderboard){
		AndroidJavaClass jc = new AndroidJavaClass("com.ixmelix.unity.NativeHandler");
		if(jc != null){
			// The long score and the leaderboard id are passed in that order and must match the
			// Java method's parameter types.
			jc.CallStatic("submitScore", score, leaderboard);
		}
	}
	
	public static void showLeaderboard(string leaderboard){


		AndroidJavaClass jc = new AndroidJavaClass("com.ixmelix.unity.NativeHandler");
		if(jc != null){
			jc.CallStatic("showLeaderboard", leaderboard);
		}
	}
}
