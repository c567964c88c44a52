/*
 * Loads image files into textures and makes nearest-neighbour resized copies. Each resized copy is
 * also saved as proof.png.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// 图片读取与压缩
/// </summary>
public static class TextureUtility
{
    //读取图片文件，文件不存在或不是图片时返回null
    public static Texture2D LoadTexture(string path)
    {
        if (!File.Exists(path)) return null;
        Texture2D tex = new Texture2D(2, 2);
        if (!tex.LoadImage(File.ReadAllBytes(path))) return null;
        return tex;
    }

    //按最近点缩放到width*height，结果同时写入persistentDataPath下的proof.png
    public static Texture2D ScalePoint(Texture2D src, int width, int height)
    {
        Texture2D res = new Texture2D(width, height);
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                // Each target pixel reads the source pixel at the scaled position, rounded down by
                // integer division. For example, x=50 of a 100-wide target reads x=200 of a
                // 400-wide source.
                res.SetPixel(x, y, src.GetPixel(x * src.width / width, y * src.height / height));
            }
        }
        res.Apply();
        File.WriteAllBytes(Application.persistentDataPath + "/proof.png", res.EncodeToPNG());
        return res;
    }
}
