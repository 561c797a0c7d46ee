// Stands in for the phone's screen: Android's views and presenter. It shows each view model the app
// asks for on the console (its type, public properties with values, command names) and carries out
// typed lines: set Prop value, do Command [arg], open url, back, away seconds, facebook, show, quit.
// While the app is in the background, the next line opens it again.
// A web view shows the address it loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Platform;

namespace AndroidHost
{
    /// <summary>
    /// The screen stack of the phone. View models are loaded the MvvmCross way, shown on top, and
    /// told when they come to the front or go to the back, as the app's views tell them.
    /// </summary>
    public class Screen : IMvxViewDispatcher
    {
        private const int QuietMillis = 300;
        private const int MaxSettleMillis = 30000;

        private readonly object _sync = new object();
        private readonly TextWriter _output;
        private readonly List<IMvxViewModel> _stack = new List<IMvxViewModel>();
        private readonly Dictionary<IMvxViewModel, Dictionary<string, IMvxViewModel>> _children = new Dictionary<IMvxViewModel, Dictionary<string, IMvxViewModel>>();
        private readonly Queue<TaskCompletionSource<string>> _questions = new Queue<TaskCompletionSource<string>>();
        private DateTime _lastActivity = DateTime.UtcNow;
        private bool _changed = true;
        private int _opening;
        private volatile bool _closed;
        private IMvxViewModel _background;
        private DateTime _backgroundSince;

        public Screen(TextWriter output)
        {
            _output = output;
            new Thread(PrintWhenQuiet) { IsBackground = true, Name = "screen" }.Start();
        }

        /// <summary>
        /// Raised with the milliseconds the phone spent in the background, as Android's activity
        /// callbacks report it.
        /// </summary>
        public Action<long> ReturnedFromBackground { get; set; }

        /// <summary>
        /// The web view client a screen's view gives its web view, or null for a screen without one.
        /// </summary>
        public Func<IMvxViewModel, Android.Webkit.WebViewClient> WebViewClients { get; set; }

        /// <summary>
        /// What a screen's view does with its view model when it is created, beyond bindings.
        /// </summary>
        public Action<IMvxViewModel> ViewCreated { get; set; }

        /// <summary>
        /// The view model on top, or null before the first screen.
        /// </summary>
        public IMvxViewModel Current
        {
            get
            {
                lock (_sync)
                {
                    return _stack.LastOrDefault();
                }
            }
        }

        /// <summary>
        /// The screens from the bottom of the stack to the top.
        /// </summary>
        public IReadOnlyList<IMvxViewModel> Stack
        {
            get
            {
                lock (_sync)
                {
                    return _stack.ToList();
                }
            }
        }

        /// <summary>
        /// Everything printed, for a test to read.
        /// </summary>
        public StringWriter Transcript { get; } = new StringWriter();

        /// <summary>
        /// Whether a dialog waits for the next line.
        /// </summary>
        public bool IsAsking
        {
            get
            {
                lock (_sync)
                {
                    return _questions.Count > 0;
                }
            }
        }

        #region IMvxViewDispatcher

        public bool ShowViewModel(MvxViewModelRequest request)
        {
            Interlocked.Increment(ref _opening);
            try
            {
                return Show(request);
            }
            finally
            {
                Interlocked.Decrement(ref _opening);
                Touch();
            }
        }

        /// <summary>
        /// Loads the requested view model and puts its screen on top.
        /// </summary>
        private bool Show(MvxViewModelRequest request)
        {
            // As the app's RootView pops its back stack to a fragment that is shown again, such a
            // screen already in the stack goes away with the screens above it; their views release
            // them.
            List<IMvxViewModel> popped;
            lock (_sync)
            {
                var index = Views.IsFragment(request.ViewModelType) ? _stack.FindIndex(v => v.GetType() == request.ViewModelType) : -1;
                popped = index < 0 ? new List<IMvxViewModel>() : _stack.GetRange(index, _stack.Count - index);
                _stack.RemoveRange(index < 0 ? _stack.Count : index, popped.Count);
            }
            foreach (var gone in popped)
            {
                Hide(gone);
                Call(gone, "ReleaseResources");
            }
            var viewModel = Mvx.Resolve<IMvxViewModelLoader>().LoadViewModel(request, null);
            Views.Attach(viewModel, this);
            lock (_sync)
            {
                string mode = null;
                request.PresentationValues?.TryGetValue("NavigationMode", out mode);
                var top = _stack.LastOrDefault();
                if (top != null && !Views.IsDialog(request.ViewModelType))
                {
                    Hide(top);
                }
                if (mode == "ClearStack")
                {
                    _stack.Clear();
                }
                _stack.Add(viewModel);
                Touch();
            }
            Say($"[screen] {viewModel.GetType().Name}");
            Reveal(viewModel, true);
            return true;
        }

        public bool ChangePresentation(MvxPresentationHint hint)
        {
            if (hint is MvxClosePresentationHint close)
            {
                IMvxViewModel revealed = null;
                lock (_sync)
                {
                    var wasTop = _stack.LastOrDefault() == close.ViewModelToClose;
                    if (!_stack.Remove(close.ViewModelToClose))
                    {
                        return false;
                    }
                    Hide(close.ViewModelToClose);
                    if (wasTop && !Views.IsDialog(close.ViewModelToClose.GetType()))
                    {
                        revealed = _stack.LastOrDefault();
                    }
                    Touch();
                }
                Say($"[closed] {close.ViewModelToClose.GetType().Name}");
                if (revealed != null)
                {
                    Reveal(revealed, false);
                }
                // The closed screen's view stops and is destroyed, and lets its view model go.
                Call(close.ViewModelToClose, "OnStop");
                Call(close.ViewModelToClose, "OnMoveFromThisViewModel");
                Call(close.ViewModelToClose, "ReleaseResources");
                return true;
            }
            return false;
        }

        /// <summary>
        /// The console has no UI thread: the action runs at once.
        /// </summary>
        public bool RequestMainThreadAction(Action action, bool maskExceptions = true)
        {
            try
            {
                action();
            }
            catch (Exception e) when (maskExceptions)
            {
                Say($"[ui error] {e.GetType().Name}: {e.Message}");
            }
            return true;
        }

        #endregion

        /// <summary>
        /// Every screen goes to the back and away, as when the app is closed.
        /// </summary>
        public void CloseAll()
        {
            List<IMvxViewModel> closed;
            _closed = true;
            lock (_sync)
            {
                closed = _stack.ToList();
                _stack.Clear();
            }
            foreach (var viewModel in closed)
            {
                Hide(viewModel);
            }
        }

        /// <summary>
        /// Prints a line on the screen.
        /// </summary>
        public void Say(string line)
        {
            lock (_output)
            {
                _output.WriteLine(line);
                Transcript.WriteLine(line);
            }
            Touch();
        }

        /// <summary>
        /// Prints a dialog's question; the next line typed answers it.
        /// </summary>
        public Task<string> AskAsync(string question)
        {
            var answer = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
            lock (_sync)
            {
                _questions.Enqueue(answer);
            }
            Say(question);
            return answer.Task;
        }

        /// <summary>
        /// Carries out one typed line and waits until the app is quiet again; a line typed while a
        /// dialog asks answers the dialog. Returns false for "quit".
        /// </summary>
        public bool Execute(string line)
        {
            TaskCompletionSource<string> question = null;
            lock (_sync)
            {
                if (_questions.Count > 0)
                {
                    question = _questions.Dequeue();
                }
            }
            if (question != null)
            {
                Touch();
                question.SetResult(line);
                Settle();
                return true;
            }

            var words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return true;
            }
            if (_background != null && words[0].ToLowerInvariant() != "quit")
            {
                // The app is opened again from the phone's home screen.
                var hidden = _background;
                _background = null;
                Say("[foreground]");
                ToForeground(hidden, (long)(DateTime.UtcNow - _backgroundSince).TotalMilliseconds);
                Settle();
            }
            try
            {
                switch (words[0].ToLowerInvariant())
                {
                    case "quit":
                        PrintIfChanged();
                        return false;
                    case "show":
                        _changed = true;
                        break;
                    case "set":
                        Set(words[1], words.Length > 2 ? line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries)[2] : string.Empty);
                        break;
                    case "do":
                        Do(words[1], words.Length > 2 ? words[2] : null);
                        break;
                    case "open":
                        Open(words[1]);
                        break;
                    case "back":
                        var top = Current;
                        if (top != null)
                        {
                            Views.Back(top, this);
                        }
                        break;
                    case "away":
                        GoAway(long.Parse(words[1], CultureInfo.InvariantCulture) * 1000);
                        break;
                    case "facebook":
                        // The Facebook SDK's login screen: the access token typed next goes to the
                        // screen's SocialSignUpCommand, as the splash view's login callback does.
                        AskAsync("[facebook] access token:").ContinueWith(t => Execute("do SocialSignUpCommand " + t.Result.Trim()));
                        break;
                    default:
                        Say("[?] set Prop value | do Command [arg] | open url | back | away seconds | facebook | show | quit");
                        break;
                }
            }
            catch (Exception e)
            {
                var inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                Say($"[host error] {inner.GetType().Name}: {inner.Message}");
            }
            Touch();
            Settle();
            PrintIfChanged();
            return true;
        }

        /// <summary>
        /// Waits until nothing has happened on the screen for a moment, no screen is loading and
        /// no dialog waits.
        /// </summary>
        public void Settle()
        {
            var started = DateTime.UtcNow;
            while ((DateTime.UtcNow - started).TotalMilliseconds < MaxSettleMillis && !IsQuiet())
            {
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// Waits until the condition holds, for at most the given seconds; tells whether it held.
        /// </summary>
        public bool WaitUntil(Func<bool> condition, int seconds = 20)
        {
            var started = DateTime.UtcNow;
            while (!condition())
            {
                if ((DateTime.UtcNow - started).TotalSeconds > seconds)
                {
                    return false;
                }
                Thread.Sleep(50);
            }
            Settle();
            return true;
        }

        private bool IsQuiet()
        {
            DateTime last;
            lock (_sync)
            {
                last = _lastActivity;
            }
            return IsAsking || ((DateTime.UtcNow - last).TotalMilliseconds >= QuietMillis && _opening == 0 && !IsLoading(Current));
        }

        /// <summary>
        /// Prints the top screen each time it has changed and the app is quiet again.
        /// </summary>
        private void PrintWhenQuiet()
        {
            while (!_closed)
            {
                Thread.Sleep(100);
                PrintIfChanged();
            }
        }

        /// <summary>
        /// Prints the top screen if it changed since it was last printed and the app is quiet.
        /// </summary>
        public void PrintIfChanged()
        {
            lock (_output)
            {
                if (_changed && IsQuiet())
                {
                    _changed = false;
                    Print(Current);
                }
            }
        }

        /// <summary>
        /// The view model that a name addresses: the top screen, or one of its parts as "Part.Name".
        /// </summary>
        public object Target(ref string name)
        {
            object target = Current;
            var dot = name.IndexOf('.');
            if (dot > 0 && Current != null && Children(Current).TryGetValue(name.Substring(0, dot), out var child))
            {
                target = child;
                name = name.Substring(dot + 1);
            }
            return target;
        }

        private void Set(string name, string text)
        {
            var target = Target(ref name);
            var property = target.GetType().GetProperty(name) ?? throw new ArgumentException($"no property {name}");
            property.SetValue(target, Convert(text, property.PropertyType, target));
        }

        private void Do(string name, string argument)
        {
            var target = Target(ref name);
            var command = target.GetType().GetProperty(name)?.GetValue(target) as ICommand ?? throw new ArgumentException($"no command {name}");
            var parameterType = command.GetType().IsGenericType ? command.GetType().GetGenericArguments()[0] : typeof(object);
            var parameter = argument == null ? null : Convert(argument, parameterType, target);
            if (!command.CanExecute(parameter))
            {
                Say($"[disabled] {name}");
                return;
            }
            command.Execute(parameter);
        }

        /// <summary>
        /// The top screen's web view goes to the address, as when its user taps a link: each
        /// request, redirects too, goes past the screen's web view client as a navigation and as a
        /// request; the page's text and links are printed.
        /// </summary>
        private void Open(string url)
        {
            var client = WebViewClients?.Invoke(Current);
            using (var http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }))
            {
                for (int redirects = 0; redirects < 10; redirects++)
                {
                    Say($"[web] {url}");
#pragma warning disable CS0618 // the Android stand-in reports an SDK before Lollipop: the string overloads are the ones called
                    client?.ShouldOverrideUrlLoading(null, url);
                    client?.ShouldInterceptRequest(null, url);
#pragma warning restore CS0618
                    var response = http.GetAsync(url).Result;
                    var page = response.Content.ReadAsStringAsync().Result;
                    if (response.Headers.Location == null)
                    {
                        Say("[web] " + Regex.Replace(Regex.Replace(page, "<head>.*</head>|<[^>]+>", " ", RegexOptions.Singleline), @"\s+", " ").Trim());
                        foreach (Match link in Regex.Matches(page, "href=\"([^\"]+)\""))
                        {
                            Say($"[link] {new Uri(new Uri(url), System.Net.WebUtility.HtmlDecode(link.Groups[1].Value))}");
                        }
                        return;
                    }
                    url = new Uri(new Uri(url), response.Headers.Location).ToString();
                }
            }
        }

        private void GoAway(long millis)
        {
            var top = ToBackground();
            Say($"[away] {millis / 1000} s");
            ToForeground(top, millis);
        }

        /// <summary>
        /// The app goes to the background, as when a view opens the phone's home screen; the next
        /// line typed opens it again.
        /// </summary>
        public void GoToBackground()
        {
            _backgroundSince = DateTime.UtcNow;
            _background = ToBackground();
            Say("[background] the next line opens the app again");
        }

        private IMvxViewModel ToBackground()
        {
            var top = Current;
            if (top != null)
            {
                Hide(top);
            }
            return top;
        }

        private void ToForeground(IMvxViewModel top, long millis)
        {
            ReturnedFromBackground?.Invoke(millis);
            if (Current == top && top != null)
            {
                Reveal(top, false);
            }
        }

        /// <summary>
        /// Turns typed text into a value of the type asked for; an object is picked out of the
        /// screen's lists by its number or by a text it shows.
        /// </summary>
        private object Convert(string text, Type type, object target)
        {
            var underlying = Nullable.GetUnderlyingType(type) ?? type;
            if (text == "null" && !underlying.IsValueType)
            {
                return null;
            }
            if (underlying == typeof(string) || underlying == typeof(object))
            {
                return text;
            }
            if (underlying.IsEnum)
            {
                return Enum.Parse(underlying, text, true);
            }
            if (underlying.IsPrimitive || underlying == typeof(decimal))
            {
                return System.Convert.ChangeType(text, underlying, CultureInfo.InvariantCulture);
            }
            var items = Lists(target).SelectMany(l => l.Cast<object>()).Where(i => i != null && underlying.IsInstanceOfType(i)).ToList();
            if (int.TryParse(text, out var number) && number >= 1 && number <= items.Count)
            {
                return items[number - 1];
            }
            return items.FirstOrDefault(i => Texts(i).Any(t => string.Equals(t, text, StringComparison.OrdinalIgnoreCase)))
                ?? throw new ArgumentException($"no {underlying.Name} '{text}' on the screen");
        }

        private IEnumerable<IEnumerable> Lists(object target)
        {
            var owners = new List<object> { target };
            if (target is IMvxViewModel viewModel)
            {
                owners.AddRange(Children(viewModel).Values);
            }
            foreach (var owner in owners)
            {
                foreach (var property in Readable(owner).Where(p => typeof(IEnumerable).IsAssignableFrom(p.PropertyType) && p.PropertyType != typeof(string)))
                {
                    if (Read(property, owner) is IEnumerable list)
                    {
                        yield return list;
                    }
                }
            }
        }

        private static IEnumerable<string> Texts(object item)
        {
            yield return item.ToString();
            foreach (var property in Readable(item))
            {
                var value = Read(property, item);
                if (value != null && IsSimple(value.GetType()))
                {
                    yield return System.Convert.ToString(value, CultureInfo.InvariantCulture);
                }
                else if (value != null && !(value is IEnumerable))
                {
                    foreach (var inner in Readable(value).Where(p => IsSimple(p.PropertyType)))
                    {
                        yield return System.Convert.ToString(Read(inner, value), CultureInfo.InvariantCulture);
                    }
                }
            }
        }

        private void Touch()
        {
            lock (_sync)
            {
                _lastActivity = DateTime.UtcNow;
                _changed = true;
            }
        }

        /// <summary>
        /// A screen comes to the front: its parts are read once, as its view does, and it is told
        /// that it shows.
        /// </summary>
        private void Reveal(IMvxViewModel viewModel, bool first)
        {
            var parts = new List<IMvxViewModel> { viewModel };
            parts.AddRange(Children(viewModel).Values);
            foreach (var part in parts)
            {
                if (part is INotifyPropertyChanged notifying && first)
                {
                    notifying.PropertyChanged += (s, e) =>
                    {
                        Touch();
                        if (e.PropertyName == "Url")
                        {
                            ShowWebPage(part);
                        }
                    };
                    ShowWebPage(part);
                    OfferViewDialogs(part);
                    ViewCreated?.Invoke(part);
                }
                if (first || part != viewModel)
                {
                    Call(part, "OnViewInitialized");
                }
                Call(part, "OnReturnedFromBackground");
            }
        }

        /// <summary>
        /// A web view: the address it loads, with the authorization header the app hands it.
        /// </summary>
        private void ShowWebPage(object viewModel)
        {
            var type = viewModel.GetType();
            if (type.GetProperty("Url") is PropertyInfo address && Read(address, viewModel) is string url)
            {
                var auth = type.GetProperty("AuthToken") is PropertyInfo header ? Read(header, viewModel) as string : null;
                Say($"[web view] {url}" + (auth == null ? "" : $" (Authorization: {auth})"));
            }
        }

        /// <summary>
        /// A dialog the view builds itself from a confirm config (two buttons, one action each).
        /// </summary>
        private void OfferViewDialogs(object viewModel)
        {
            foreach (var e in viewModel.GetType().GetEvents().Where(e => e.EventHandlerType == typeof(Action<Action, Action, Acr.UserDialogs.ConfirmConfig>)))
            {
                e.AddEventHandler(viewModel, new Action<Action, Action, Acr.UserDialogs.ConfirmConfig>((ok, cancel, config) =>
                    Acr.UserDialogs.UserDialogs.Instance.ConfirmAsync(config).ContinueWith(t => (t.Result ? ok : cancel)?.Invoke())));
            }
        }

        private void Hide(IMvxViewModel viewModel)
        {
            foreach (var part in new[] { viewModel }.Concat(Children(viewModel).Values))
            {
                Call(part, "OnMovedToBackground");
            }
        }

        private Dictionary<string, IMvxViewModel> Children(IMvxViewModel viewModel)
        {
            lock (_sync)
            {
                if (!_children.TryGetValue(viewModel, out var children))
                {
                    children = Readable(viewModel)
                        .Where(p => typeof(IMvxViewModel).IsAssignableFrom(p.PropertyType))
                        .Select(p => (p.Name, Value: Read(p, viewModel) as IMvxViewModel))
                        .Where(c => c.Value != null)
                        .ToDictionary(c => c.Name, c => c.Value);
                    _children[viewModel] = children;
                }
                return children;
            }
        }

        private static void Call(object target, string method)
        {
            var info = target.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);
            try
            {
                info?.Invoke(target, null);
            }
            catch (TargetInvocationException)
            {
            }
        }

        private static bool IsLoading(object viewModel)
        {
            return viewModel?.GetType().GetProperty("IsLoading")?.GetValue(viewModel) is bool loading && loading;
        }

        #region Printing

        private void Print(IMvxViewModel viewModel)
        {
            if (viewModel == null)
            {
                Say("[screen] none");
                return;
            }
            var lines = new List<string> { $"=== {viewModel.GetType().Name} ===" };
            Describe(viewModel, "  ", lines);
            foreach (var child in Children(viewModel))
            {
                lines.Add($"  {child.Key} ({child.Value.GetType().Name}):");
                Describe(child.Value, "    ", lines);
            }
            lock (_output)
            {
                foreach (var line in lines)
                {
                    _output.WriteLine(line);
                    Transcript.WriteLine(line);
                }
            }
        }

        private static void Describe(object viewModel, string indent, List<string> lines)
        {
            var commands = new List<string>();
            foreach (var property in Readable(viewModel).OrderBy(p => p.Name))
            {
                if (typeof(ICommand).IsAssignableFrom(property.PropertyType))
                {
                    commands.Add(property.Name);
                    continue;
                }
                if (typeof(IMvxViewModel).IsAssignableFrom(property.PropertyType))
                {
                    continue;
                }
                var value = Read(property, viewModel);
                if (value == null)
                {
                    if (IsSimple(Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType))
                    {
                        lines.Add($"{indent}{property.Name} = null");
                    }
                }
                else if (IsSimple(value.GetType()))
                {
                    lines.Add($"{indent}{property.Name} = {Show(value)}");
                }
                else if (value is IEnumerable list)
                {
                    var items = list.Cast<object>().ToList();
                    lines.Add($"{indent}{property.Name} = [{items.Count}]");
                    for (int i = 0; i < items.Count && i < 20; i++)
                    {
                        lines.Add($"{indent}  {i + 1}) {Compact(items[i])}");
                    }
                }
                else if (IsModel(value.GetType()))
                {
                    lines.Add($"{indent}{property.Name} = {Compact(value)}");
                }
            }
            if (commands.Count > 0)
            {
                lines.Add($"{indent}commands: {string.Join(", ", commands)}");
            }
        }

        /// <summary>
        /// One line for an object: its simple properties, or the key and value of a pair.
        /// </summary>
        private static string Compact(object item)
        {
            if (item == null || IsSimple(item.GetType()))
            {
                return Show(item);
            }
            var type = item.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(KeyValuePair<,>))
            {
                return $"{Show(type.GetProperty("Key").GetValue(item))} = {Show(type.GetProperty("Value").GetValue(item))}";
            }
            var parts = Readable(item)
                .Select(p => (p.Name, Value: Read(p, item)))
                .Where(p => p.Value != null && (IsSimple(p.Value.GetType()) || IsModel(p.Value.GetType())))
                .Select(p => $"{p.Name}={(IsSimple(p.Value.GetType()) ? Show(p.Value) : Compact(p.Value))}");
            return "{" + string.Join(", ", parts) + "}";
        }

        private static string Show(object value)
        {
            switch (value)
            {
                case null:
                    return "null";
                case string text:
                    return "\"" + (text.Length > 80 ? text.Substring(0, 80) + "…" : text) + "\"";
                case IFormattable formattable:
                    return formattable.ToString(null, CultureInfo.InvariantCulture);
                default:
                    return value.ToString();
            }
        }

        private static bool IsSimple(Type type)
        {
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
                || type == typeof(DateTime) || type == typeof(TimeSpan) || type == typeof(Guid);
        }

        /// <summary>
        /// A plain data object of the app (not a service): shown with its simple properties.
        /// </summary>
        private static bool IsModel(Type type)
        {
            return type.IsClass && !type.IsAbstract && type.Namespace != null && type.Namespace.StartsWith("FennoVex")
                && !typeof(ICommand).IsAssignableFrom(type) && type.GetInterfaces().Length == 0;
        }

        private static IEnumerable<PropertyInfo> Readable(object target)
        {
            return target.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0 && p.GetMethod.IsPublic);
        }

        private static object Read(PropertyInfo property, object target)
        {
            try
            {
                return property.GetValue(target);
            }
            catch (Exception)
            {
                return null;
            }
        }

        #endregion
    }
}
