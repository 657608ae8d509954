// Stand-in for the external 3D world editor (Editor/editor_stage.exe): there is no editor here, so
// it takes the world's path from its argument (its file name from the five-digit id on), writes the
// world file there if it is new, draws the scene's thumbnail into thumb\<file name>.jpg beside it and
// one snapshot of the scene into the application-data editor folder, and exits.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text.RegularExpressions;

static class EditorStage
{
    static int Main(string[] args)
    {
        Match name = Regex.Match(args.Length > 0 ? args[0] : "", @"\d{5}-[^/\\]+$");
        if (!name.Success)
        {
            Console.Error.WriteLine("usage: editor_stage <path of a world named 12345-name>");
            return 1;
        }
        string file = name.Value;
        // The program writes the path with backslashes; here either separator ends the folder.
        string folder = args[0].Substring(0, name.Index).TrimEnd('/', '\\').Replace('\\', Path.DirectorySeparatorChar);
        string snapshots = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "brivodor", "save", "editor");
        Directory.CreateDirectory(Path.Combine(folder, "thumb"));
        Directory.CreateDirectory(snapshots);

        string world = Path.Combine(folder, file);
        if (!File.Exists(world))
            File.WriteAllText(world, "world=" + file + "\ncreated=" + DateTime.Now.ToString("s") + "\nobjects=cube\n");

        using (Bitmap scene = DrawScene(file.Substring(6).Replace("_", " ")))
        {
            scene.Save(Path.Combine(folder, "thumb", file + ".jpg"), ImageFormat.Jpeg);
            scene.Save(Path.Combine(snapshots, "snapshot-" + DateTime.Now.Ticks + ".jpg"), ImageFormat.Jpeg);
        }
        return 0;
    }

    /// <summary>
    /// A sky, a floor and a cube, with the world's name.
    /// </summary>
    static Bitmap DrawScene(string title)
    {
        Bitmap bitmap = new Bitmap(400, 300);
        using (Graphics g = Graphics.FromImage(bitmap))
        {
            g.Clear(Color.SkyBlue);
            g.FillRectangle(Brushes.ForestGreen, 0, 200, 400, 100);
            g.FillPolygon(Brushes.IndianRed, new[] { new Point(150, 220), new Point(250, 220), new Point(250, 140), new Point(150, 140) });
            g.FillPolygon(Brushes.Firebrick, new[] { new Point(250, 220), new Point(280, 200), new Point(280, 120), new Point(250, 140) });
            g.FillPolygon(Brushes.Salmon, new[] { new Point(150, 140), new Point(250, 140), new Point(280, 120), new Point(180, 120) });
            using (Font font = new Font(FontFamily.GenericSansSerif, 18))
                g.DrawString(title, font, Brushes.White, 10, 10);
        }
        return bitmap;
    }
}
