// Stand-in for the NativeGallery plug-in (the device's photo picker, not the real plug-in): the
// "picked" picture is the file named by the environment variable GALLERY_PICK; none set means the
// player picked nothing.
using System;

public static class NativeGallery
{
    public enum Permission { Granted = 1 }
    public delegate void MediaPickCallback(string path);

    public static bool IsMediaPickerBusy() => false;

    public static Permission GetImageFromGallery(MediaPickCallback callback, string title = "", string mime = "image/*")
    {
        var path = Environment.GetEnvironmentVariable("GALLERY_PICK");
        callback(string.IsNullOrEmpty(path) ? null : path);
        return Permission.Granted;
    }
}
