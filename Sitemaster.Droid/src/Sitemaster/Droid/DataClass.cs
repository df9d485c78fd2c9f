/*
 * DataClass pairs a name with a list of strings as a Java-bindable object, while ListData holds
 * one static string list shared app-wide.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Lang;

namespace Sitemaster.Droid
{
    public class DataClass : Java.Lang.Object
    {
        public string Name { get; set; }

        public List<string> Items { get; set; }
    }
 
    public static class ListData
    {
        public static List<string> listCoatingDefects { get; set; }
    }
    }
