/*
 * Keeps game settings and per-chapter progress in semicolon-separated text files under
 * Application.persistentDataPath. start.txt holds the chapter number, two volumes and an update
 * flag, and numbered save{n}.sav files hold progress. Start reads the settings once at launch,
 * prepares ToolsBag and VanishedTools, then loads the start menu scene. LoadSaveFile rebuilds the
 * player, time, scene, solved flags, toolbar items and vanished tools from the slot chosen by
 * scenenum, and SaveFile writes the same five-line layout back. GetAllFileString and CloudFileRead
 * pack and unpack start.txt and slots 1 to 4 as one string array.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine.UI;
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using System.Dynamic;

public class SLControl : MonoBehaviour
{
    /// <summary>
    /// Slot number used by LoadSaveFile and SaveFile; SaveFile writes nothing while it is below 1.
    /// </summary>
    public static int scenenum = 0;
    public static string SLFileName;//这个是存档的文件地址
    public static float AccumulatedTime = 0.0f;//累计进行游戏的时间
    public static float CurtTime = 0.0f;//每个大章节开始的时间
    public static int firstPlay = 0;
    public static string scene1panelname = "ZMBoxDetail";
    public static float bgMusicVolume = 1.0f;
    public static float yxMusicVolume = 0.7f;

    /// <summary>
    /// First field of start.txt; Start picks SLFileName from it, and ResetAllFile sets it back to
    /// 0.
    /// </summary>
    public static int chapternum = 0;
    /// <summary>
    /// Set when start.txt is missing at startup or in ReadStartFile.
    /// </summary>
    public static bool Firstinthisdevice = false;

    public static bool needPause = true;
    public static bool needPauseKeyboard = true;

    /// <summary>
    /// Stored as 1 or 0 in the fourth field of start.txt.
    /// </summary>
    public static bool needSayUpdate = true;
    public static bool Sharetip = false;
    public static bool Permittip = false;

    // 这个字典用来标记工具栏中隐藏了的场景中原有的工具
    public static Dictionary<string, bool> VanishedTools;

    /// <summary>
    /// Written into the first line of every save file together with username.
    /// </summary>
    public static string userid;
    public static string username;
    /// <summary>
    /// Second field of a save file's second line; setSLFileName sets it per chapter.
    /// </summary>
    public static string scenename;
    /// <summary>
    /// Runs once at launch. The volumes are reset to their defaults first, so a missing or
    /// unparsable start.txt still leaves usable values.
    /// </summary>
    void Start()
    {
        bgMusicVolume = 1.0f;
        yxMusicVolume = 0.7f;
        // initial must come before any LoadSaveFile, because loading writes into the solved-flag
        // dictionary it builds.
        ToolsBag.initial();
        // Created here because LoadSaveFile, SaveFile and ToolImage.Update all read it.
        VanishedTools = new Dictionary<string, bool>();

        string path = string.Format("{0}/start.txt", Application.persistentDataPath);
        // A first run writes start.txt from the current values, so the read below finds the file;
        // with the defaults it holds "0;1;0.7;1;".
        if (!File.Exists(path))
        {

            Firstinthisdevice = true;
            WriteCnBack();
        }
        StreamReader sr1 = new StreamReader(path);
        string content = sr1.ReadToEnd();
        sr1.Close();
        // Only the first line is used. For example, "2;0.5;0.7;0;" gives chapter 2, volumes 0.5
        // and 0.7, and needSayUpdate false.
        string[] splitStr1 = content.Split(new char[] { '\n' });
        string[] cnstr = splitStr1[0].Split(new char[] { ';' });
        if (!int.TryParse(cnstr[0], out chapternum))
        {
            chapternum = 0;
        }
        // TryParse stores 0 on failure, so the fallback is what restores the default volume.
        if (!float.TryParse(cnstr[1], out bgMusicVolume))
        {
            bgMusicVolume = 1.0f;
        }
        if (!float.TryParse(cnstr[2], out yxMusicVolume))
        {
            yxMusicVolume = 0.7f;
        }
        // Any fourth field other than "0" or "1" keeps the current needSayUpdate.
        if (cnstr[3] == "0")
        {
            needSayUpdate = false;
        }
        else if (cnstr[3] == "1")
        {
            needSayUpdate = true;
        }
        // Chosen by chapternum here; LoadSaveFile later rebuilds the path from scenenum.
        SLFileName = string.Format("{0}/save{1}.sav", Application.persistentDataPath,chapternum);

        SceneManager.LoadScene("sceneStartMenu");
    }

    // Update is called once per frame
    void Update()
    {
    }


    #region 以下从book里面copy出来的存档程序---

    // 将存档读取到游戏中
    public static void LoadSaveFile()
    {
        // The toolbar lists and VanishedTools are emptied first, so loaded entries never stack on
        // a previous chapter's entries.
        ToolsBag.ClearAllData();

        SLFileName = string.Format("{0}/save{1}.sav", Application.persistentDataPath, scenenum);

        // A missing slot is first written as a header with flag 0, so the read below takes the
        // flag-0 branch.
        if (!File.Exists(SLFileName))
        {
            resetSLFile();
        }
        StreamReader sr = File.OpenText(SLFileName);
        string[] splitStr;
        string infoStr = sr.ReadToEnd();
        sr.Close();
        // SaveFile writes these lines: "id;name;1", "time;scene", "gamefinished;keys;",
        // "toolsintoolbar;name,cn,pic;..." and "vanishedtools;keys;".
        splitStr = infoStr.Split(new char[] { '\n' });
        if (splitStr.Length == 0)
        {
            return;
        }

        //第一行存id name，第二行存时间与场景，第三行存收益的机关，第四行存工具栏道具

        string[] firstline = splitStr[0].Split(new char[] { ';' });
        // Flag 0 marks a fresh slot: only id and name are restored, time restarts at 0, and
        // scenename keeps its current value.
        if (firstline.Length >= 3 && firstline[2] == "0")
        {
            userid = firstline[0];
            username = firstline[1];

            AccumulatedTime = 0;

            return;
        }
        else if (firstline.Length >= 3 && firstline[2] == "1")
        {
            // Flag 1 marks a slot that SaveFile filled; any other flag, or fewer than three
            // fields, loads nothing more.
            userid = firstline[0];
            username = firstline[1];

            string[] fields;
            string[] toolFields;
            // Only line indices 1 to 4 are interpreted; any later lines are ignored.
            for (int j = 1; j < splitStr.Length; j++)
            {
                fields = splitStr[j].Split(new char[] { ';' });
                if (j == 1)
                {
                    if (!float.TryParse(fields[0], out AccumulatedTime))
                    {
                        AccumulatedTime = 0;
                    }
                    // Line 1 must hold a ';'; otherwise fields[1] throws.
                    scenename = fields[1];
                    continue;
                }
                else if (j == 2)
                {
                    // Each list loop starts at 1 to skip the label field, such as "gamefinished".
                    for (int i = 1; i < fields.Length; i++)
                    {
                        if (fields[i] != "\n" && !string.IsNullOrWhiteSpace(fields[i]))
                        {
                            // The indexer adds unknown keys, so flags absent from initial are
                            // still restored.
                            ToolsBag.mysteryissolved[fields[i]] = true;
                        }
                    }
                    continue;
                }
                else if (j == 3)
                {
                    for (int i = 1; i < fields.Length; i++)
                    {
                        // Each entry is "name,cnName,pic". Entries with fewer than three parts,
                        // such as the empty one after the trailing ';', are skipped, and adding in
                        // file order restores the toolbar order.
                        toolFields = fields[i].Split(new char[] { ',' });
                        if (toolFields.Length >= 3)
                        {
                            ToolsBag.AddTool(toolFields[0], toolFields[1], toolFields[2]);
                        }
                    }
                    continue;
                }
                else if (j == 4)
                {
                    for (int i = 1; i < fields.Length; i++)
                    {
                        // Only the key's presence matters to ToolImage.Update, which hides objects
                        // whose names are present.
                        if (VanishedTools.ContainsKey(fields[i]))
                        {
                            VanishedTools[fields[i]] = false;
                        }
                        else
                        {
                            VanishedTools.Add(fields[i], false);
                        }
                    }
                    continue;
                }
            }
        }
    }

    public static void SaveFile()
    {
        // Slot 0 is never written.
        if (scenenum >= 1)
        {
            SLFileName = string.Format("{0}/save{1}.sav", Application.persistentDataPath, scenenum);
            // With AccumulatedTime 100, CurtTime 40 and Time.time 70, the total becomes 130 and
            // CurtTime becomes 70, so the next save counts only the time after 70.
            AccumulatedTime = AccumulatedTime + Time.time - CurtTime;
            CurtTime = Time.time;

            // Flag 1 tells LoadSaveFile to read the remaining lines.
            string infoStr = userid + ";" + username + ";1\n" + AccumulatedTime + ";" + scenename + "\n";

            infoStr += "gamefinished;";
            if (ToolsBag.mysteryissolved != null)
            {
                foreach (string key in ToolsBag.mysteryissolved.Keys)
                {
                    // Only solved flags are written; unsolved ones come back as false from
                    // ToolsBag.initial.
                    if (ToolsBag.mysteryissolved[key])
                    {
                        infoStr = infoStr + key + ";";
                    }
                }
            }

            infoStr += "\ntoolsintoolbar;";
            if (ToolsBag.toolsname != null && ToolsBag.toolsPicname != null && ToolsBag.toolsCnName != null)
            {
                // The three lists are index-aligned, and the loop stops at the shortest one.
                for (int i = 0; i < ToolsBag.toolsname.Count && i < ToolsBag.toolsCnName.Count && i < ToolsBag.toolsPicname.Count; i++)
                {
                    infoStr = infoStr + ToolsBag.toolsname[i] + "," + ToolsBag.toolsCnName[i] + "," + ToolsBag.toolsPicname[i] + ";";
                }
            }

            infoStr += "\nvanishedtools;";
            if (VanishedTools.Count > 0)
            {
                foreach (string key in VanishedTools.Keys)
                {
                    infoStr = infoStr + key + ";";
                }
            }

            // CreateText replaces any earlier contents of the slot.
            StreamWriter sw = File.CreateText(SLFileName);
            sw.Write(infoStr);  // 将欲写入的信息写入流中 
            sw.Close();
        }
    }

    /// <summary>
    /// Writes a flag-0 header to whatever SLFileName currently names, so callers must set the path
    /// first.
    /// </summary>
    public static void resetSLFile()
    {
        string infoStr = userid + ";" + username + ";0\n" + AccumulatedTime + ";" + scenename + "\n";
        StreamWriter sw = File.CreateText(SLFileName);
        sw.Write(infoStr);  // 将欲写入的信息写入流中 
        sw.Close();
    }

    /// <summary>
    /// Values up to 4 set the path, and 1 to 4 also set the chapter scene name. Lower values leave
    /// scenename unchanged, and values above 4 change nothing.
    /// </summary>
    public static void setSLFileName(int cn)
    {
        if (cn <= 4)
        {
            SLFileName = string.Format("{0}/save{1}.sav", Application.persistentDataPath, cn);

            switch (cn)
            {
                case 1:
                    scenename = "sceneMystery_Charpter1_child";
                    break;
                case 2:
                    scenename = "sceneMystery_Charpter2";
                    break;
                case 3:
                    scenename = "sceneMystery_Charpter3";
                    break;
                case 4:
                    scenename = "sceneMystery_Charpter4";
                    break;
                default:
                    break;

            }
        }
    }

    /// <summary>
    /// Writes "chapter;bgVolume;yxVolume;flag;", the single line that Start and ReadStartFile
    /// parse.
    /// </summary>
    public static void WriteCnBack()
    {
        String infoStr = chapternum + ";" + bgMusicVolume + ";" + yxMusicVolume + ";" + (needSayUpdate?1:0)+ ";";
        string saveFilePath = string.Format("{0}/start.txt", Application.persistentDataPath);
        StreamWriter sw2 = File.CreateText(saveFilePath);
        sw2.Write(infoStr);  // 将欲写入的信息写入流中 
        sw2.Close();
    }

    //一次调用读取5个存档
    public static void CloudFileRead(string[] cloudfilestring)
    {
        // An empty array leaves every file untouched.
        if (cloudfilestring.Length == 0)
        {
            return;
        }


        string firstFilePath = string.Format("{0}/start.txt", Application.persistentDataPath);

        // start.txt is overwritten with element 0.
        StreamWriter sw = File.CreateText(firstFilePath);

        if (cloudfilestring.Length >= 1)
        {
            sw.Write(cloudfilestring[0]);
            sw.Close();
        }


        // Slot files are written only when the array has at least five elements; elements 1 to 4
        // go to save1 to save4.
        for (int i = 1; i < 5 && cloudfilestring.Length >= 5; i++)
        {
            string filepath = string.Format("{0}/save{1}.sav", Application.persistentDataPath, i);
            sw = File.CreateText(filepath);
            sw.Write(cloudfilestring[i]);
            sw.Close();
        }
        // Only chapternum is refreshed from the new start.txt; the volumes stay as they are.
        ReadStartFile();
    }

    //读取start文件和4个存档文件转换成string数组
    public static string[] GetAllFileString()
    {
        // Index 0 holds start.txt and indices 1 to 4 hold the slot files, the layout CloudFileRead
        // expects.
        string[] cloudfilestring = new string[5];

        string firstFilePath = string.Format("{0}/start.txt", Application.persistentDataPath);
        string path = string.Format("{0}/save{1}.sav", Application.persistentDataPath, 1);

        // Expects start.txt to exist, as Start and ReadStartFile create it.
        StreamReader firstsr = File.OpenText(firstFilePath);
        string infoStr = firstsr.ReadToEnd();
        firstsr.Close();
        cloudfilestring[0] = infoStr;

        for (int i = 1; i < 5; i++)
        {
            path = string.Format("{0}/save{1}.sav", Application.persistentDataPath, i);
            // A missing slot is created with a flag-0 header, and that text is returned.
            if (!File.Exists(path))
            {
                cloudfilestring[i] = userid+";"+username+";0;\n";
                StreamWriter sw2 = File.CreateText(path);
                sw2.Write(cloudfilestring[i]);  // 将欲写入的信息写入流中 
                sw2.Close();
                continue;
            }
            StreamReader sr = File.OpenText(path);
            infoStr = sr.ReadToEnd();
            cloudfilestring[i] = infoStr;
            sr.Close();
        }
        return cloudfilestring;

    }

    public static void ResetAllFile()
    {
        // Order matters: setSLFileName picks each slot's path and scene name before resetSLFile
        // writes it. Each header takes the current userid, username and AccumulatedTime.
        chapternum = 0;
        WriteCnBack();
        // Replaces the solved flags with all-false ones.
        ToolsBag.initial();
        for (int i = 1; i < 5; i++)
        {
            setSLFileName(i);
            resetSLFile();
        }

    }

    public static void ClearMemory()
    {
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Handles start.txt the same way as Start, but reads only chapternum.
    /// </summary>
    public static void ReadStartFile()
    {
        string path = string.Format("{0}/start.txt", Application.persistentDataPath);
        if (!File.Exists(path))
        {

            Firstinthisdevice = true;
            WriteCnBack();
        }

        StreamReader sr1 = new StreamReader(path);
        string content = sr1.ReadToEnd();
        sr1.Close();
        string[] splitStr1 = content.Split(new char[] { '\n' });
        string[] cnstr = splitStr1[0].Split(new char[] { ';' });
        if (!int.TryParse(cnstr[0], out chapternum))
        {
            chapternum = 0;
        }

    }


    #endregion
}
