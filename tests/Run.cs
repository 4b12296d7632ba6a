/*
 * Runs the example as a separate dotnet process and talks to it as a user would: text commands go
 * to standard input, and printed state comes back on standard output. Example runs a whole command
 * list to the end, while Start and Send keep a process open between steps. Shows splits output
 * into one block per show command.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Örneği bir kullanıcı gibi başlatır: komutları standart girdiye yazar, çıktıyı okur
public static class Run
{
    /// <summary>
    /// Prefs content for a user who is already logged in.
    /// </summary>
    public const string LoggedIn = """{"ints":{"LOGGED_IN":1},"strings":{"USER_USERNAME":"ali"}}""";

    // Her testin kendi PlayerPrefs dosyası; içerik verilirse önceden yazılır
    public static string Prefs(string json = null)
    {
        // A new GUID per call keeps tests apart; without json, no file is written and the example
        // starts with empty prefs.
        string path = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");
        if (json != null) File.WriteAllText(path, json);
        return path;
    }

    public static Process Start(string prefs, string scene)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet", $"\"{Path.Combine(AppContext.BaseDirectory, "Example.dll")}\" {scene}")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        // The example reads and writes its PlayerPrefs at the path in this variable.
        start.Environment["PLAYERPREFS_FILE"] = prefs;
        return Process.Start(start);
    }

    public static string Example(string prefs, string scene, params string[] commands)
    {
        using Process process = Start(prefs, scene);
        process.StandardInput.Write(string.Join("\n", commands) + "\n");
        // Closing input ends the command list; ReadToEnd returns only once the process closes its
        // output.
        process.StandardInput.Close();
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        return output;
    }

    // Çalışan örneğe komut yazar, bir sonraki "show" bloğunun sonuna kadar okur
    public static string Send(Process process, params string[] commands)
    {
        // A show is appended so the read below has a state line to stop at.
        process.StandardInput.Write(string.Join("\n", commands) + "\nshow\n");
        process.StandardInput.Flush();
        string output = "";
        string line;
        // Reads until a line starting with "scene " has arrived after a newline, or until the
        // output ends.
        while ((line = process.StandardOutput.ReadLine()) != null && !(output += line + "\n").Contains("\nscene "))
        {
        }
        return output;
    }

    /// <summary>
    /// Counts only the click sounds inside one block, that is, those played since the previous
    /// show.
    /// </summary>
    public static int Sounds(string block) => Regex.Matches(block, "sound buttonClickClip").Count;

    // Çıktı, her "show" komutunun durum satırında biten bloklara bölünür
    public static string[] Shows(string output)
    {
        List<string> blocks = new List<string>();
        int start = 0;
        // Each block runs from the end of the previous state line through the next one; text after
        // the last state line is dropped, so a process that quits early gives fewer blocks.
        foreach (Match match in Regex.Matches(output, "^scene .*$", RegexOptions.Multiline))
        {
            blocks.Add(output[start..(match.Index + match.Length)]);
            start = match.Index + match.Length;
        }
        return blocks.ToArray();
    }
}
