/*
 * Builds a vertical folder tree from a nested string-keyed dictionary. A dictionary value is a
 * subfolder, and a long value is a folder id. CreateTree adds one FolderRowView per top-level key.
 * Rows report taps back to this object, which expands a folder by inserting a ChildTreeView right
 * after its row, or collapses it. A long folder id opens LinkedFolderImageActivity instead. Taps
 * it cannot resolve go to handler. Each row carries its place in the tree as a path string of
 * keys, each preceded by '='.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Sitemaster.Controllers;
using Sitemaster.Utility;

namespace Sitemaster.Droid.UI.Fragments
{
    public class TreeGenerator : FolderSelectionDelegate
    {
        private Context context;

        private Dictionary<string, object> data;

        private LinearLayout rootView;
        /// <summary>
        /// Receives selections that the dictionary does not resolve, and must be set before such a
        /// tap happens.
        /// </summary>
        public FolderSelectionDelegate handler;

        public TreeGenerator(Context context, Dictionary<string, object> dict) : base()
        {
            this.context = context;
            this.data = dict;
        }

        public View CreateTree()
        {
            rootView = new LinearLayout(context);

            rootView.Orientation = Android.Widget.Orientation.Vertical;
            LinearLayout.LayoutParams fParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, Android.Views.ViewGroup.LayoutParams.WrapContent);
            rootView.LayoutParameters = fParams;

            // Keys, HasSubFolders and GetIndex all read the same Keys enumeration, so index i
            // refers to the same folder in each.
            string[] keys = GetKeysFromDictionary(data);
            var hasSubFolders = HasSubFolders(data);
            int loopCount = 0;
            foreach (var key in keys)
            {
                // The leading '=' matters: GetFolders drops the empty text before the first '='
                // when it splits the path.
                FolderRowView folderView = new FolderRowView(context, "=" + key, this, false, true, hasSubFolders[loopCount]);
                rootView.AddView(folderView);
                loopCount++;
            }

            return rootView;
        }

        public void FolderSelected(FolderRowView rowView)
        {
            // Tapping an already expanded row collapses it instead of expanding it again.
            if (rowView.isExpanded && rowView.Parent is Android.Widget.LinearLayout)
            {
                Android.Widget.LinearLayout SV = (Android.Widget.LinearLayout)rowView.Parent;
                CollapseAllFolders(SV);
                return;
            }

            string[] childArray = null;
            var keys = GetKeysFromDictionary(data);
            
            // For the path "=A=B", the folders are [A, B], folderName is "B", and nestedDict is
            // data["A"], the dictionary that holds B.
            string[] path = GetFolders(rowView.path);
            var folderName = path[path.Length - 1];
            var nestedDict = GetDataForPath(data, path);
            // nestedDict is null when some folder on the path is not a dictionary. In that case,
            // or when the folder's value is null, the tap is passed on to handler.
            if (nestedDict == null || nestedDict[folderName] == null)
            {
                handler.FolderSelected(rowView);
                return;
            }

            if (nestedDict[folderName] is Dictionary<string, object>)
            {
                Dictionary<string, object> dic = (Dictionary<string, object>)nestedDict[folderName];
                childArray = new string[dic.Keys.Count];
                dic.Keys.CopyTo(childArray, 0);
            }
            else if (nestedDict[folderName] is long)
            {
                object folderId = nestedDict[folderName];
                Intent p = new Intent(context, typeof(LinkedFolderImageActivity));
                p.PutExtra("FolderId", (long)folderId);
                p.PutExtra("FolderPath", rowView.path);
                // NewTask lets the activity start even when context is not an Activity.
                p.AddFlags(ActivityFlags.NewTask);
                context.StartActivity(p);
                return;
            }


            var hasSubFolders = HasSubFolders(nestedDict[folderName]);
            ChildTreeView childTreeView = new ChildTreeView(context, childArray, rowView.path, this, rowView.isLastRow, hasSubFolders);

            // With sibling keys [A, B, C], tapping B gives index 1, so the child tree is inserted
            // at 2, directly under B's row.
            int sequence = GetIndex(nestedDict, folderName) + 1;

            if (rowView.Parent is Android.Widget.LinearLayout)
            {
                Android.Widget.LinearLayout SV = (Android.Widget.LinearLayout)rowView.Parent;
                // Collapsing first removes any open child tree, so the rows sit at their key
                // positions again before sequence is used as an insert index.
                CollapseAllFolders(SV);
                SV.AddView(childTreeView, sequence);
                rowView.isExpanded = true;
            }
        }


        private void CollapseAllFolders(Android.Widget.LinearLayout stackView)
        {
            // Stops after removing one child tree. Expanding always collapses first, so a layout
            // holds at most one open tree from this code.
            for (int i = 0; i < stackView.ChildCount; i++)
            {
                View v = stackView.GetChildAt(i);
                if (v is FolderRowView && ((FolderRowView)v).isExpanded)
                {
                    // GetChildAt returns null past the last child, so for the last row the
                    // is-check simply fails.
                    View child = stackView.GetChildAt(i + 1);
                    if (child is ChildTreeView)
                    {
                        stackView.RemoveView(child);
                        ((FolderRowView)v).isExpanded = false;
                        break;
                    }
                }
            }
        }

        private int GetIndex(Dictionary<string, object> dict, string element)
        {
            string[] keys = new string[dict.Keys.Count];
            dict.Keys.CopyTo(keys, 0);

            return Array.IndexOf(keys, element);
        }

        /// <summary>
        /// Walks all but the last path element. For [A, B, C] it returns data["A"]["B"], and for a
        /// single element it returns dict itself.
        /// </summary>
        private Dictionary<string, object> GetDataForPath(Dictionary<string, object> dict, string[] path)
        {
            if (path.Length == 1)
            {
                return dict;
            }
            string first = path[0];
            string[] rest = new string[path.Length - 1];
            Array.Copy(path, 1, rest, 0, rest.Length);

            if (dict[first] is Dictionary<string, object>)
            {
                return GetDataForPath((Dictionary<string, object>)dict[first], rest);
            }

            return null;
        }

        private string[] GetKeysFromDictionary(Dictionary<string, object> dict)
        {
            string[] keys = new string[dict.Keys.Count];
            dict.Keys.CopyTo(keys, 0);
            return keys;
        }

        private string[] GetFolders(string path)
        {
            string[] fullPath = path.Split('=');
            // "=A=B" splits into ["", "A", "B"], and copying from index 1 keeps [A, B].
            string[] folders = new string[fullPath.Length - 1];
            Array.Copy(fullPath, 1, folders, 0, folders.Length);

            return folders;
        }

        /// <summary>
        /// One flag per key, in Keys order. For {A: {x: …}, B: {}, C: 5L, D: null} the result is
        /// [true, false, true, false]: non-empty dictionaries and any non-null non-dictionary value
        /// count as having content.
        /// </summary>
        private bool[] HasSubFolders(object dict)
        {
            if (dict is Dictionary<string, object>)
            {
                Dictionary<string, object> folderTree = (Dictionary<string, object>)dict;
                bool[] hasChild = new bool[folderTree.Count];
                int counter = 0;
                foreach (var key in folderTree.Keys)
                {
                    if (folderTree[key] is Dictionary<string, object>)
                    {
                        if (((Dictionary<string, object>)folderTree[key]).Keys.Count > 0)
                        {
                            hasChild[counter] = true;
                        }
                        else
                        {
                            hasChild[counter] = false;
                        }
                    }
                    else
                    {
                        hasChild[counter] = folderTree[key] != null ? true: false;
                    }
                    counter++;
                }
                return hasChild;
            }
            else if (dict is long)
            {
                return new bool[((String[])dict).Length];
            }

            return null;
        }

    }
}
