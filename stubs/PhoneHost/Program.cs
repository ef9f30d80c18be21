// The stand-in phone: starts the app (IxdaTro.App) as a phone does and shows it on a text screen,
// read from typed commands, one a line on standard input. After each command it waits until the
// app is idle or waits on the person, then prints the page on top. A question on the screen (alert,
// prompt, action sheet, file picker) is answered by the next line.
using System;

namespace PhoneHost
{
    public static class Program
    {
        const string Help = "commands: type NAME TEXT | tap TEXT-OR-NAME | pick NAME ITEM | check NAME on|off | date NAME dd-MM-yyyy | row N | action N TEXT | pin N | menu TITLE | back | show | quit";

        public static void Main()
        {
            var phone = Phone.Start();
            Console.WriteLine(Help);
            Console.WriteLine(phone.Render());
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                try
                {
                    if (phone.Question != null)
                    {
                        phone.Answer(line);
                    }
                    else
                    {
                        var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
                        if (words.Length == 0)
                            continue;
                        string Arg(int i) => words.Length > i ? words[i] : throw new ArgumentException(Help);
                        string Rest() => line.Trim().Split(' ', 2)[1];
                        switch (words[0])
                        {
                            case "type": phone.Type(Arg(1), words.Length > 2 ? words[2] : ""); break;
                            case "tap": phone.Tap(Rest()); break;
                            case "pick": phone.Pick(Arg(1), Arg(2)); break;
                            case "check": phone.Check(Arg(1), Arg(2) == "on"); break;
                            case "date": phone.SetDate(Arg(1), Arg(2)); break;
                            case "row": phone.Row(int.Parse(Arg(1))); break;
                            case "action": phone.Action(int.Parse(Arg(1)), Arg(2)); break;
                            case "pin": phone.Pin(int.Parse(Arg(1))); break;
                            case "menu": phone.Menu(Rest()); break;
                            case "back": phone.Back(); break;
                            case "show": phone.WaitIdle(); break;
                            case "quit": return;
                            default: Console.WriteLine(Help); continue;
                        }
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("! " + e.Message);
                }
                Console.WriteLine(phone.Render());
            }
        }
    }
}
