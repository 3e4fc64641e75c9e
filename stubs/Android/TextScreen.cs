// Stand-in for the Android renderer: shows the current page as text after each input and takes the
// user's touches as typed commands, one a line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public class TextScreen
    {
        readonly Application application;
        Page shown;
        PromptArguments prompt;

        public TextScreen(Application application)
        {
            this.application = application;
            MessagingCenter.Subscribe<Page, PromptArguments>(this, "Xamarin.SendPrompt", (page, arguments) =>
            {
                if (page != shown)
                {
                    return;
                }
                prompt = arguments;
                // Xamarin.Forms for Android answers this message with a dialog on the activity.
                // This stub prints the prompt instead. The prompt then stays open, and other
                // commands are refused, until an ok or cancel line answers it.
                Console.WriteLine($"prompt: {arguments.Title}: {arguments.Message} [{arguments.InitialValue}] (ok, ok TEXT or cancel)");
            });
            Input(() => { });
            Show();
        }

        public Page CurrentPage
        {
            get
            {
                Page page = application.MainPage;
                while (page is IPageContainer<Page> container && container.CurrentPage != null)
                {
                    page = container.CurrentPage;
                }
                return page;
            }
        }

        // Reads commands until the end of input or until the back button closes the app.
        public void Run(TextReader input)
        {
            string line;
            while ((line = input.ReadLine()) != null && Execute(line))
            {
            }
        }

        // Runs one command and shows the page; false once the app has closed.
        public bool Execute(string line)
        {
            string[] words = line.Trim().Split(' ', 3);
            bool open = true;
            Input(() => open = Command(words));
            if (open)
            {
                Show();
            }
            return open;
        }

        bool Command(string[] words)
        {
            if (prompt != null)
            {
                if (words[0] == "ok" || words[0] == "cancel")
                {
                    var answered = prompt;
                    prompt = null;
                    answered.SetResult(words[0] == "cancel" ? null : words.Length > 1 ? string.Join(" ", words.Skip(1)) : answered.InitialValue);
                }
                else
                {
                    Console.WriteLine("a prompt is open: ok, ok TEXT or cancel");
                }
                return true;
            }
            if (words[0] == "back")
            {
                if (!application.MainPage.SendBackButtonPressed())
                {
                    Console.WriteLine("(the app closes)");
                    return false;
                }
                return true;
            }
            object control = words.Length > 1 ? Find(words[1], words[0] == "tap" && words.Length > 2 ? words[2] : null) : null;
            switch (words[0], control)
            {
                case ("type", Entry entry):
                    entry.Text = words.Length > 2 ? words[2] : "";
                    break;
                case ("enter", Entry entry):
                    entry.SendCompleted();
                    break;
                case ("tap", Button button):
                    button.SendClicked();
                    break;
                case ("tap", ImageButton imageButton):
                    imageButton.SendClicked();
                    break;
                case ("tap", TapGestureRecognizer tap):
                    tap.SendTapped((View)tap.Parent);
                    break;
                default:
                    Console.WriteLine($"unknown: {string.Join(" ", words)}");
                    break;
            }
            return true;
        }

        object Find(string name, string row)
        {
            Element scope = CurrentPage;
            if (row != null)
            {
                var cells = ((ITemplatedItemsView<Cell>)Descendants(scope).OfType<ListView>().FirstOrDefault())?.TemplatedItems;
                if (!int.TryParse(row, out int number) || cells == null || number < 1 || number > cells.Count)
                {
                    return null;
                }
                scope = cells[number - 1];
            }
            try
            {
                return scope.FindByName(name);
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }

        // Runs an input on the UI thread, then brings the current page on screen.
        void Input(Action action)
        {
            Forms.UiThread.Run(action, () => prompt != null);
            Page page;
            while ((page = CurrentPage) != shown)
            {
                Forms.UiThread.Run(() =>
                {
                    shown?.SendDisappearing();
                    shown = page;
                    page.IsPlatformEnabled = true;
                    page.SendAppearing();
                }, () => prompt != null);
            }
        }

        void Show()
        {
            Console.WriteLine($"---- {shown.GetType().Name} ----");
            foreach (string text in Texts(shown))
            {
                Console.WriteLine(text);
            }
            Console.WriteLine("----");
        }

        static IEnumerable<Element> Descendants(Element element) =>
            ((IElementController)element).LogicalChildren.SelectMany(child => new[] { child }.Concat(Descendants(child)));

        static IEnumerable<string> Texts(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible)
            {
                yield break;
            }
            switch (element)
            {
                case Label label:
                    yield return label.Text;
                    break;
                case Entry entry:
                    yield return $"[{entry.StyleId}: {entry.Text}]";
                    break;
                case Button button:
                    yield return $"<{button.Text}>";
                    break;
                case ImageButton imageButton:
                    yield return $"({imageButton.StyleId}: {(imageButton.Source as FileImageSource)?.File})";
                    break;
                case WebView webView:
                    yield return $"web page: {(webView.Source as UrlWebViewSource)?.Url}";
                    break;
                case ListView listView:
                    var cells = ((ITemplatedItemsView<Cell>)listView).TemplatedItems;
                    for (int i = 0; i < cells.Count; i++)
                    {
                        yield return $"{i + 1}. {string.Join("  ", Texts(cells[i]))}";
                    }
                    yield break;
            }
            foreach (Element child in ((IElementController)element).LogicalChildren)
            {
                foreach (string text in Texts(child))
                {
                    yield return text;
                }
            }
        }
    }
}
