// Part of the stand-in phone: starts the app as a phone does (UI thread, platform services, the
// device service, the Indian locale, the lookup service in process) and does what a person does
// on its screen. The text screen (Program.cs) and the tests both drive the app through it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using IxdaTro.Interface;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PhoneHost
{
    /// <summary>An alert, prompt, action sheet or file picker waiting on the person.</summary>
    public class Question
    {
        public string Text;
        public Action<string> Answer;
    }

    public class Phone
    {
        static Phone current;
        public readonly UiThread Ui = new UiThread();
        readonly List<Question> questions = new List<Question>();
        public readonly List<string> Shown = new List<string>();
        public readonly List<Exception> Crashes = new List<Exception>();

        public Question Question { get { lock (questions) return questions.FirstOrDefault(); } }

        /// <summary>
        /// Starts the app with LocalApplicationData at dataHome (when given), as a new start of the phone.
        /// </summary>
        public static Phone Start(string dataHome = null)
        {
            if (dataHome != null)
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
            System.IO.Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create));
            if (current == null)
            {
                current = new Phone();
                current.SetUp();
            }
            lock (current.questions) current.questions.Clear();
            current.Crashes.Clear();
            current.Shown.Clear();
            current.Run(() =>
            {
                var app = new IxdaTro.App();
                app.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == nameof(Application.MainPage))
                        DropModals(app);
                };
            });
            return current;
        }

        /// <summary>A phone shows a new main page alone: the modals of the old one are gone.</summary>
        static void DropModals(Application app)
        {
            const BindingFlags any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
            var proxy = typeof(Application).GetProperty("NavigationProxy", any).GetValue(app);
            var modals = (Lazy<List<Page>>)typeof(NavigationProxy).GetField("_modalStack", any).GetValue(proxy);
            modals.Value.Clear();
        }

        void SetUp()
        {
            var culture = (CultureInfo)CultureInfo.GetCultureInfo("en-IN").Clone();
            culture.DateTimeFormat.ShortDatePattern = "dd-MM-yyyy";
            culture.DateTimeFormat.DateSeparator = "-";
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = culture;
            Ui.Send(_ => CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = culture, null);
            Ui.Crashed += e => { lock (Crashes) Crashes.Add(e); Show("[app error] " + e); };

            Device.PlatformServices = new PlatformServices(Ui);
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            DependencyService.Register<IDevice, HostDevice>();

            var server = LookupServer.Server.Start("http://127.0.0.1:0");
            HttpClient.DefaultProxy = new WebProxy(server.Urls.First());

            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, a) =>
                Ask(a.Title + ": " + a.Message + " [" + (a.Accept == null ? a.Cancel : a.Accept + "/" + a.Cancel) + "]",
                    line => a.SetResult(a.Accept != null && (string.Equals(line, a.Accept, StringComparison.OrdinalIgnoreCase) || string.Equals(line, "yes", StringComparison.OrdinalIgnoreCase)))));
            MessagingCenter.Subscribe<Page, PromptArguments>(this, Page.PromptSignalName, (page, a) =>
                Ask(a.Title + ": " + a.Message + " [text, or " + a.Cancel + "]" + (string.IsNullOrEmpty(a.InitialValue) ? "" : " now: " + a.InitialValue),
                    line => a.SetResult(string.Equals(line, a.Cancel, StringComparison.OrdinalIgnoreCase) ? null : line)));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, a) =>
                Ask(a.Title + ": " + string.Join(" / ", a.Buttons.Concat(new[] { a.Destruction, a.Cancel }).Where(b => b != null)), a.SetResult));

            Func<string, Task<string>> askPath = title =>
            {
                var answer = new TaskCompletionSource<string>();
                Ui.Post(_ => Ask(title + ": path of the file", line => answer.SetResult(line)), null);
                return answer.Task;
            };
            Xamarin.Essentials.PhoneScreen.AskPath = askPath;
            Plugin.FilePicker.CrossFilePicker.AskPath = askPath;
            Xamarin.Essentials.PhoneScreen.Show = Show;
            Xamarin.Essentials.PhoneScreen.Capture = () => Screen.Render(this);
        }

        void Show(string text)
        {
            lock (Shown) Shown.Add(text);
            Console.WriteLine(text);
        }

        void Ask(string text, Action<string> answer)
        {
            lock (questions) questions.Add(new Question { Text = text, Answer = answer });
        }

        /// <summary>Answers the question on the screen with a line, as the person would.</summary>
        public void Answer(string line)
        {
            Question q;
            lock (questions)
            {
                q = questions.FirstOrDefault() ?? throw new InvalidOperationException("no question on the screen");
                questions.RemoveAt(0);
            }
            Run(() => q.Answer(line));
        }

        /// <summary>Does the work on the UI thread, then waits until the app is idle or waits on the person.</summary>
        public void Run(Action action)
        {
            Ui.Send(_ => action(), null);
            WaitIdle();
        }

        public void WaitIdle(int seconds = 60)
        {
            var deadline = DateTime.UtcNow.AddSeconds(seconds);
            int calm = 0;
            while (DateTime.UtcNow < deadline && calm < 3)
            {
                Ui.Send(_ => EnablePages(), null);
                calm = Ui.IsIdle || (Question != null && !Ui.HasWork) ? calm + 1 : 0;
                Thread.Sleep(15);
            }
        }

        static readonly PropertyInfo IsPlatformEnabled = typeof(VisualElement).GetProperty("IsPlatformEnabled", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);

        /// <summary>Pages are platform-enabled as they show, so their alerts reach the screen.</summary>
        void EnablePages()
        {
            var main = Application.Current?.MainPage;
            if (main == null)
                return;
            foreach (var page in Enumerable.Prepend(main.Navigation.ModalStack, main).SelectMany(Pages))
            {
                if (!(bool)IsPlatformEnabled.GetValue(page))
                    IsPlatformEnabled.SetValue(page, true);
                if (page is INavigationPageController navigation && animated.Add(page))
                {
                    navigation.PushRequested += (sender, e) => e.Task = Animation();
                    navigation.PopRequested += (sender, e) => e.Task = Animation();
                }
            }
        }

        readonly HashSet<Page> animated = new HashSet<Page>();

        /// <summary>A phone's push or pop ends a moment later, as its animation does.</summary>
        static async Task<bool> Animation()
        {
            await Task.Yield();
            return true;
        }

        static IEnumerable<Page> Pages(Page page)
        {
            yield return page;
            var inner = page is MasterDetailPage m ? new[] { m.Master, m.Detail }
                : page is NavigationPage n ? n.Navigation.NavigationStack.ToArray() : new Page[0];
            foreach (var child in inner.Where(p => p != null).SelectMany(Pages))
                yield return child;
        }

        /// <summary>The page on top: the last modal, else the main page, down through menus and navigation.</summary>
        public Page Top
        {
            get
            {
                var main = Application.Current.MainPage;
                var modals = main.Navigation.ModalStack;
                Page page = modals.Count > 0 ? modals[modals.Count - 1] : main;
                while (true)
                {
                    if (page is MasterDetailPage m) page = m.Detail;
                    else if (page is NavigationPage n && n.CurrentPage != null) page = n.CurrentPage;
                    else return page;
                }
            }
        }

        public string Render() => Screen.Render(this);

        /// <summary>A visible view of the page on top by its x:Name, else by its text or placeholder.</summary>
        public T Find<T>(string name) where T : Element
        {
            var page = Top;
            var field = page.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            var views = Screen.Visible(page).OfType<T>().ToList();
            if (field?.GetValue(page) is T named && views.Contains(named))
                return named;
            return views.FirstOrDefault(v => Screen.Label(v).Equals(name, StringComparison.OrdinalIgnoreCase))
                ?? views.FirstOrDefault(v => Screen.Label(v).StartsWith(name, StringComparison.OrdinalIgnoreCase))
                ?? throw new InvalidOperationException("no visible " + typeof(T).Name + " '" + name + "' on " + page.Title);
        }

        public void Type(string name, string text)
        {
            Run(() =>
            {
                var view = Find<View>(name);
                if (view is InputView input) input.Text = text;
                else if (view is SearchBar bar) bar.Text = text;
                else throw new InvalidOperationException(name + " takes no text");
            });
        }

        public void Tap(string textOrName) => Run(() => Find<Button>(textOrName).SendClicked());

        public void Pick(string name, string item) => Run(() =>
        {
            var picker = Find<Picker>(name);
            var index = picker.Items.IndexOf(item);
            picker.SelectedIndex = index >= 0 ? index : throw new InvalidOperationException("no item '" + item + "' in " + name);
        });

        public void Check(string name, bool on) => Run(() => Find<CheckBox>(name).IsChecked = on);

        public void SetDate(string name, string date) => Run(() => Find<DatePicker>(name).Date = DateTime.ParseExact(date, "dd-MM-yyyy", CultureInfo.InvariantCulture));

        ListView List(Page page) => Screen.Visible(page).OfType<ListView>().FirstOrDefault() ?? throw new InvalidOperationException("no list on " + page.Title);

        public void Row(int row) => Run(() => List(Top).NotifyRowTapped(row, null));

        /// <summary>A context action of the row, or a button in it.</summary>
        public void Action(int row, string text) => Run(() =>
        {
            var cell = Screen.Cells(List(Top))[row];
            var item = cell.ContextActions.FirstOrDefault(a => a.Text == text);
            if (item != null)
                ((IMenuItemController)item).Activate();
            else
                Screen.Visible(cell).OfType<Button>().First(b => b.Text == text).SendClicked();
        });

        public void Pin(int pin) => Run(() => Screen.Visible(Top).OfType<Xamarin.Forms.Maps.Map>().First().Pins[pin].SendMarkerClick());

        public void Menu(string title) => Run(() =>
        {
            var list = List(((MasterDetailPage)Application.Current.MainPage).Master);
            var cells = Screen.Cells(list);
            list.NotifyRowTapped(cells.FindIndex(c => Screen.CellText(c) == title), null);
        });

        /// <summary>A modal is closed, a pushed page goes back, and at the first page the back button is pressed.</summary>
        public void Back() => Run(() =>
        {
            var main = Application.Current.MainPage;
            if (main.Navigation.ModalStack.Count > 0)
                main.Navigation.PopModalAsync();
            else if (Top.Navigation.NavigationStack.Count > 1)
                Top.Navigation.PopAsync();
            else
                main.SendBackButtonPressed();
        });
    }
}
