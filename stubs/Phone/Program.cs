// The phone stand-in's start: `Phone --data <folder> [--offline] [--position LAT,LON]
// [--photo FILE] [--grant camera,location,photos] [--width N --height N]`. It starts the real App
// and then shows the screen as text and reads commands from standard input.
using System;
using System.Globalization;
using System.Linq;
using Plugin.Permissions.Abstractions;

namespace Phone
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string Option(string name) => args.SkipWhile(a => a != name).Skip(1).FirstOrDefault();
            var data = Option("--data");
            if (data == null)
            {
                Console.Error.WriteLine("usage: Phone --data <folder> [--offline] [--position LAT,LON] [--photo FILE] [--grant camera,location,photos] [--width N] [--height N]");
                return 2;
            }
            var phone = new PhonePlatform(data, int.Parse(Option("--width") ?? "1080"), int.Parse(Option("--height") ?? "1920"));
            var position = Option("--position")?.Split(',').Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray();
            phone.SetDevice(!args.Contains("--offline"),
                position == null ? null : new Plugin.Geolocator.Abstractions.Position { Latitude = position[0], Longitude = position[1], Accuracy = 10 },
                Option("--photo"),
                (Option("--grant") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries).Select(p => Enum.Parse<Permission>(p, true)));

            var screen = new Screen();
            phone.Post(() => new ZenreRex.Core.App());
            while (true)
            {
                phone.Pump();
                while (screen.Sync())
                    phone.Pump();
                var dialog = screen.PendingDialog;
                if (dialog != null)
                {
                    Console.WriteLine($"--- {dialog.Title} ---");
                    if (!string.IsNullOrEmpty(dialog.Message))
                        Console.WriteLine(dialog.Message);
                    for (int i = 0; i < dialog.Choices.Count; i++)
                        Console.WriteLine($"{i + 1,3} {dialog.Choices[i]}");
                    Console.Write("> ");
                    var answer = Console.ReadLine();
                    if (answer == null)
                        return 0;
                    phone.Post(() => screen.AnswerDialog(answer.Trim()));
                    continue;
                }
                Console.WriteLine();
                Console.WriteLine(screen.Render());
                Console.Write("> ");
                var line = Console.ReadLine();
                if (line == null || line.Trim() == "quit")
                    return 0;
                phone.Post(() =>
                {
                    var error = screen.Execute(line);
                    if (error != null)
                        Console.WriteLine(error);
                });
            }
        }
    }
}
