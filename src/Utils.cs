/*
 * Holds app-wide static strings: store and social addresses, a server base location, the app's
 * display name and description, and an ad unit identifier. They are read without creating an
 * instance.
 */
using System;
using UnityEngine;

public class Utils {
	public static string googleURL = 
			"https://play.google.com/store/apps/details?id=com.veldeno.guesstherestaurant";
	public static string appleURL = String.Empty;
	public static string facebookURL = 
			"https://apps.facebook.com/YOUR_FACEBOOK_APP_ID";
	public static string serverURL = 
			"http://downloads.example/release/guess/guesstherestaurant";
	public static string appName = "Guess The Restaurant Trivia";
	public static string appDescription = "For all Restaurant fans!";
	public static string admobInterstitialID = "YOUR_ADMOB_INTERSTITIAL_ID";
}
