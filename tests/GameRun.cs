using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using PersianSupportForSilverlight;

/// <summary>
/// Runs the example program as a player does: commands on standard input, saved data in a folder
/// of its own, and what it printed split by command.
/// </summary>
public class GameRun
{
    public const string HomeCard = "Canvas/HomeScreen/HomePanel/PackItem";
    public const string Levels = "Canvas/HomeScreen/LevelsPanel/LevelGrid/";
    public const string Columns = "Canvas/GameScreen/GamePanel/WordSelector/";

    public string Folder = Path.Combine(Path.GetTempPath(), "game-run-" + Guid.NewGuid());
    public readonly List<string> Commands = new List<string>();

    /// <summary>What the start printed, then what each command printed, in order.</summary>
    private List<string> blocks;

    /// <summary>Adds commands; returns the index of the last one.</summary>
    public int Add(params string[] commands)
    {
        Commands.AddRange(commands);
        return Commands.Count - 1;
    }

    /// <summary>Drags the columns to spell each core answer of a level: a column goes to its first letter, then one letter down at a time.</summary>
    public int Spell(int pack, int level)
    {
        string line = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "T", "pack" + pack.ToString("00") + ".txt"))[level];
        string[] columns = line.Split('-')[1].Split(' ');
        foreach (string word in line.Split('-')[0].Split(' '))
        {
            for (int i = 0; i < word.Length; i++)
            {
                Add("drag " + Columns + i + " 2000");
                for (int k = 0; k < columns[i].IndexOf(word[i]); k++)
                {
                    Add("drag " + Columns + i + " -170");
                }
            }
        }
        return Commands.Count - 1;
    }

    public GameRun Play()
    {
        var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true };
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Example.dll"));
        start.ArgumentList.Add(Folder);
        using (Process process = Process.Start(start))
        {
            var output = process.StandardOutput.ReadToEndAsync();
            foreach (string command in Commands)
            {
                process.StandardInput.WriteLine(command);
            }
            process.StandardInput.Close();
            process.WaitForExit();
            blocks = Regex.Split(output.Result, @"^> .*\n", RegexOptions.Multiline).ToList();
        }
        return this;
    }

    /// <summary>What command i printed.</summary>
    public string this[int i]
    {
        get { return blocks[i + 1]; }
    }

    public string Start
    {
        get { return blocks[0]; }
    }

    public string All
    {
        get { return string.Join("", blocks); }
    }

    /// <summary>Whether an output holds this line, indentation aside: an object shown, or a label and its text.</summary>
    public static bool Has(string output, string line)
    {
        return output.Split('\n').Any(l => l.Trim() == line);
    }

    /// <summary>The lines shown under the first object of that name, indentation removed.</summary>
    public static string[] Under(string output, string name)
    {
        string[] lines = output.Split('\n');
        int i = Array.FindIndex(lines, l => l.Trim() == name);
        int depth = lines[i].Length - lines[i].TrimStart().Length;
        return lines.Skip(i + 1).TakeWhile(l => l.Length - l.TrimStart().Length > depth).Select(l => l.Trim()).ToArray();
    }

    /// <summary>Persian text as a label shows it.</summary>
    public static string Shown(string text)
    {
        return new PersianMaker().ToPersian(text).Substring(1);
    }
}
