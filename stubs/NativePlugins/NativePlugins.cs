// Stand-in for Voxel Busters Native Plugins (VoxelBusters.NativePlugins, global NPBinding): no device here, dialogs and store links are printed.
using System;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    public class UI
    {
        public delegate void AlertDialogCompletion(string buttonPressed);

        // Nobody can press a button here, so onCompletion is never called.
        public void ShowAlertDialogWithMultipleButtons(string title, string message, string[] buttons, AlertDialogCompletion onCompletion)
        {
            Console.WriteLine("[Alert] " + title + " " + message + " [" + string.Join("|", buttons) + "]");
        }
    }

    public class Utility
    {
        public string GetBundleIdentifier() { return Application.identifier; }

        public void OpenStoreLink(string applicationID) { Console.WriteLine("[Store] " + applicationID); }
    }
}

public static class NPBinding
{
    public static VoxelBusters.NativePlugins.UI UI { get; } = new VoxelBusters.NativePlugins.UI();
    public static VoxelBusters.NativePlugins.Utility Utility { get; } = new VoxelBusters.NativePlugins.Utility();
}
