/*
 * MonoBehaviour utility that scans a fixed folder of .txt files for byte-identical duplicates and
 * logs each group. A second coroutine rewrites listed key names in every file. pathFile selects
 * both the folder and the key set the rewrite uses. IStartFind walks the files with short waits,
 * compares each not-yet-grouped file against all files, and records every match in foundFiles so
 * it is skipped later. It re-lists the folder after each group, since deletion may have removed
 * files.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System;
using System.Text.RegularExpressions;

public class FileCompare : MonoBehaviour
{
    bool replace = false;
    bool delDuplicate = false;

    /// <summary>
    /// Selects the folder returned by GetFolderPath and the key set used in IStartReplaceKey.
    /// </summary>
    bool pathFile = true;
    /// <summary>
    /// Names of files already placed in a group of equal files; only the keys are consulted.
    /// </summary>
    private Dictionary<string, string> foundFiles = new Dictionary<string, string>();
    /// <summary>
    /// Chunk size for comparison: 8 bytes, one Int64 per read.
    /// </summary>
    private const int BYTES_TO_READ = sizeof(Int64);
    // Use this for initialization
    void Start()
    {
        // Starts a find pass that logs duplicates without deleting any.
        StartCoroutine(IStartFind(false));
    }

    /// <summary>
    /// For each .txt file, rewrites the key names chosen by pathFile to the single-letter name at
    /// the same index, pausing 0.01 s between files.
    /// </summary>
    private IEnumerator IStartReplaceKey()
    {
        var files = GetAllFile();

        foreach(var file in files)
        {
            if (pathFile)
            {
                string[] oldKey = { "loopPath", "isCuver", "delayTimeStart", "durationMove", "hitToFly", "durationHit", "jumpToChar", "delayJump", "moveToChar" , "durationMoveToChar","newType", "totalPaths" };
                string[] newKey = { "a", "b", "c", "d", "e", "f", "g", "h", "i", "j", "k","l" };

                Replace(file, oldKey, newKey);
            }
            else
            {
                string[] oldKey = { "Hp", "isDrop", "percentDrop", "point", "isFire", "isLoop", "timeLoop", "delayStartFire", "speedBullet", "typeEnemy" };
                string[] newKey = { "a", "b", "c", "d", "e", "f", "g", "h", "i", "j" };

                Replace(file, oldKey, newKey);
            }

            yield return new WaitForSeconds(0.01f);
        }
    }

    /// <summary>
    /// The foreach walks the array captured when the loop began. Reassigning files afterwards only
    /// changes what the next FindAllEqualFile call compares against.
    /// </summary>
    private IEnumerator IStartFind(bool deleteDuplicate)
    {
        var files = GetAllFile();

        foreach (var file in files)
        {
            yield return new WaitForSeconds(0.1f);
            // Skips files already grouped, including the target itself, since comparing a file
            // with itself adds it to foundFiles.
            if (file != null && !foundFiles.ContainsKey(file.Name))
            {
                FindAllEqualFile(files, file.Name, deleteDuplicate);
                files = GetAllFile();
				yield return new WaitForSeconds(0.01f);
            }         
        }
    }

    private FileInfo[] GetAllFile()
    {
        string pathDirectory = GetFolderPath();
        DirectoryInfo directory = new DirectoryInfo(pathDirectory);
        FileInfo[] files = directory.GetFiles("*.txt");
        return files;
    }

    /// <summary>
    /// Compares the target with every file in the array and counts matches. The target always
    /// matches itself, so count reaches 2 only when a real duplicate exists. Example: with a.txt,
    /// b.txt and c.txt where a and c are identical, count is 2 and the log reads '***a.txt= , a,
    /// c'. With deletion on, the second match onward is deleted.
    /// </summary>
    private void FindAllEqualFile(FileInfo[] Files, string targetFileName, bool deleteDuplicate)
    {   
        int count = 0;
        string detailName = string.Empty;
        string pathDirectory = GetFolderPath();
        FileInfo targetFile = new FileInfo(pathDirectory + targetFileName);

        foreach (var file in Files)
        {
            FileInfo loop = new FileInfo(pathDirectory + file.Name);

            if (loop != null)
            {
                var isEqual = FilesAreEqual(targetFile, loop);

                if (isEqual)
                {
                    foundFiles.Add(loop.Name, "A");
                    // Keeps only the part of the name before its first dot.
                    detailName = detailName +", "+ loop.Name.Split('.')[0];
                    count++;

                    if (count > 1)
                    {
                        if (deleteDuplicate)
                        {
                            loop.Delete();
                        }

                    }
                }
            }
        }

        if (count > 1)
        {
            Debug.LogError("***"+targetFileName+"= "+detailName);
        }
    }

    /// <summary>
    /// Runs cheap checks first: null, then length, then the same path ignoring case. Only after
    /// those does it compare contents 8 bytes at a time. Example: a 20-byte file needs ceil(20/8) =
    /// 3 reads.
    /// </summary>
    static bool FilesAreEqual(FileInfo first, FileInfo second)
    {
        if (first == null || second == null)
        {
            return false;
        }

        if (first.Length != second.Length)
        {
            return false;
        }


        if (string.Equals(first.FullName, second.FullName, StringComparison.OrdinalIgnoreCase))
        {
            return true;
        }

        int iterations = (int)Math.Ceiling((double)first.Length / BYTES_TO_READ);

        using (FileStream fs1 = first.OpenRead())
        using (FileStream fs2 = second.OpenRead())
        {
            byte[] one = new byte[BYTES_TO_READ];
            byte[] two = new byte[BYTES_TO_READ];

            for (int i = 0; i < iterations; i++)
            {
                fs1.Read(one, 0, BYTES_TO_READ);
                fs2.Read(two, 0, BYTES_TO_READ);

                if (BitConverter.ToInt64(one, 0) != BitConverter.ToInt64(two, 0))
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Replacements run in array order, each over the text produced by the previous one, and the
    /// file is overwritten in place.
    /// </summary>
    void Replace(FileInfo file, string[] oldKey, string[] newKey)
    {
        Debug.LogError("Replace = " + file.Name);
        string path = GetFolderPath() + file.Name;
        string text = File.ReadAllText(path);
        for (int i = 0; i < oldKey.Length; i++)
        {
            text = text.Replace(oldKey[i], newKey[i]);
        }

        File.WriteAllText(path, text);
    }

    public string GetFolderPath()
    {
        if (pathFile)
        {
            return "C:/Users/DevUser/GalaxyUnity2017/Assets/Games/Resources/DataEnemy/Paths/";
        }
        else
        {
            return "C:/Users/DevUser/GalaxyUnity2017/Assets/Games/Resources/DataEnemy/";
        }
    }

    /// <summary>
    /// Returns the text between the first left match and the last right match, because .* is
    /// greedy. left and right act as regex patterns, not literal text. If nothing matches, the
    /// group value is an empty string.
    /// </summary>
    private string Between(string source, string left, string right)
    {
        var m = Regex.Match(source, $"{left}(.*){right}");
        return m.Groups[1].Value;
    }

    public void ChangePrefabValue()
    {
    }
}
