/*
 * Receives AppsFlyer attribution and conversion callbacks and turns each payload into readable
 * text. One of two constructors binds the listener to either the splash screen or the terms
 * activity. The other reference stays null. None of the callbacks shown read either reference.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using DALVIREN.Droid.Activities;
using Com.Appsflyer;

namespace DALVIREN.Droid
{
    public class ConversionListener : Java.Lang.Object, IAppsFlyerConversionListener
    {
       private SplashScreenActivity activity;
       private DalvirenTermsActivity dalvirenTermsActivity;

        public ConversionListener(SplashScreenActivity activity)
        {
            this.activity = activity;
        }

        public ConversionListener(DalvirenTermsActivity activity)
        {
            dalvirenTermsActivity = activity;
        }

        public void OnAppOpenAttribution(IDictionary<string, string> p0)
        {
            string print = "OnAppOpenAttribution:\n";
            // Builds one string with a "key = value" line per entry, so the console gets a single
            // write however many entries arrive.
            foreach (KeyValuePair<string, string> entry in p0)
            {
                print += $"{entry.Key} = {entry.Value}\n";
            }
            Console.WriteLine(print);
        }

        public void OnAttributionFailure(string p0)
        {
            string print = $"OnAttributionFailure = {p0}";
            Console.WriteLine(print);
        }

        public void OnConversionDataFail(string p0)
        {
            string print = $"OnInstallConversionFailure = {p0}";
            Console.WriteLine(print);
        }

        public void OnConversionDataSuccess(IDictionary<string, Java.Lang.Object> p0)
        {
            string print = "OnConversionDataSuccess:\n";
            foreach (KeyValuePair<string, Java.Lang.Object> entry in p0)
            {
                // Null values are dropped, so {"af_status":"Organic","x":null} yields only the
                // af_status line.
                if (entry.Value != null)
                {
                    print += $"{entry.Key} = {entry.Value}\n";
                }
            }
            // Appends the device's local time at the moment of the callback.
            print += "Timestamp:" + DateTime.Now.ToString();
        }
    }
}
