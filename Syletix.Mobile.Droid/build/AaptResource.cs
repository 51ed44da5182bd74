// MSBuild task (inline, see Syletix.Mobile.Droid.csproj): makes the Resource class from Resources/ with aapt.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Build.Framework;
using Microsoft.Build.Utilities;

public class AaptResource : Task
{
    [Required] public ITaskItem[] Resources { get; set; }
    [Required] public string Manifest { get; set; }
    [Required] public string FrameworkRes { get; set; }
    [Required] public string WorkDir { get; set; }
    [Required] public string Namespace { get; set; }
    [Required] public string OutputFile { get; set; }

    // File-based resource types: aapt wants lower-case file names, the code uses the names as written.
    static readonly HashSet<string> FileTypes = new HashSet<string> { "layout", "menu", "drawable", "font", "mipmap", "xml", "raw", "anim", "animator" };

    public override bool Execute()
    {
        var res = Path.Combine(WorkDir, "res");
        var gen = Path.Combine(WorkDir, "gen");
        if (Directory.Exists(WorkDir))
            Directory.Delete(WorkDir, true);
        var names = new Dictionary<string, string>();
        foreach (var item in Resources)
        {
            var folder = Path.GetFileName(Path.GetDirectoryName(item.ItemSpec));
            var file = Path.GetFileName(item.ItemSpec);
            Directory.CreateDirectory(Path.Combine(res, folder));
            File.Copy(item.ItemSpec, Path.Combine(res, folder, file.ToLowerInvariant()));
            var name = Path.GetFileNameWithoutExtension(file);
            names[name.ToLowerInvariant()] = name;
        }
        Directory.CreateDirectory(gen);

        var aapt = new ProcessStartInfo("aapt", $"package -f -m -J \"{gen}\" -M \"{Manifest}\" -S \"{res}\" -I \"{FrameworkRes}\"")
        {
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        Process p;
        try
        {
            p = Process.Start(aapt);
        }
        catch (Exception e)
        {
            Log.LogError($"aapt could not be started ({e.Message}); install the packages aapt and android-framework-res.");
            return false;
        }
        var output = p.StandardError.ReadToEndAsync();
        Log.LogMessage(MessageImportance.Low, p.StandardOutput.ReadToEnd());
        p.WaitForExit();
        foreach (var line in output.Result.Split('\n').Where(l => l.Trim().Length > 0))
        {
            if (p.ExitCode != 0)
                Log.LogError("aapt: " + line.Trim());
            else
                Log.LogWarning("aapt: " + line.Trim());
        }
        if (p.ExitCode != 0)
            return false;

        var rJava = Directory.GetFiles(gen, "R.java", SearchOption.AllDirectories).Single();
        var cs = new StringBuilder();
        cs.Append("// Generated at build time by aapt from Resources/ (build/AaptResource.cs); do not edit.\n");
        cs.Append($"namespace {Namespace}\n{{\n    public partial class Resource\n    {{\n");
        string type = null;
        bool inArray = false;
        foreach (var raw in File.ReadLines(rJava))
        {
            var line = raw.Trim();
            Match m;
            if (inArray)
            {
                cs.Append("                ").Append(line == "};" ? "};" : line).Append('\n');
                inArray = line != "};";
            }
            else if ((m = Regex.Match(line, @"^public static final class (\w+) \{$")).Success && m.Groups[1].Value != "R")
            {
                type = m.Groups[1].Value;
                var name = type == "attr" ? "Attribute" : char.ToUpperInvariant(type[0]) + type.Substring(1);
                cs.Append($"        public static class {name}\n        {{\n");
            }
            else if ((m = Regex.Match(line, @"^public static final int (\w+)\s*=\s*(\w+);$")).Success)
            {
                var name = m.Groups[1].Value;
                if (FileTypes.Contains(type) && names.TryGetValue(name, out var original))
                    name = original;
                cs.Append($"            public const int {name} = {m.Groups[2].Value};\n");
            }
            else if ((m = Regex.Match(line, @"^public static final int\[\] (\w+) = \{$")).Success)
            {
                cs.Append($"            public static int[] {m.Groups[1].Value} = new int[]\n            {{\n");
                inArray = true;
            }
            else if ((line == "}" || line == "};") && type != null)
            {
                cs.Append("        }\n");
                type = null;
            }
        }
        cs.Append("    }\n}\n");
        Directory.CreateDirectory(Path.GetDirectoryName(OutputFile));
        File.WriteAllText(OutputFile, cs.ToString());
        return true;
    }
}
