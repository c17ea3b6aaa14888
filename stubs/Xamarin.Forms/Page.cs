// Stand-in for Xamarin.Forms (no NuGet here serves it): pages, navigation, the application, alerts and
// the main thread. What a platform would do (show an alert, run a tap) reaches whoever drives the app:
// the phone stand-in (stubs/Dispositivo) or a test.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    /// <summary>
    /// Page.DisplayAlert does not wait for the user: it sends an AlertArguments message through
    /// MessagingCenter and completes at once. Device runs queued work on one background thread that
    /// is also its SynchronizationContext, so awaits in handlers resume there.
    /// InvokeOnMainThreadAsync finishes only when the pending count drops to zero, and it then
    /// passes on the last exception raised on that thread.
    /// </summary>
    public interface INavigation
    {
        Task PushAsync(Page page);
        Task<Page> PopAsync();
    }

    public class Page : VisualElement
    {
        public const string AlertSignalName = "Xamarin.SendAlert";

        public string Title { get; set; }
        public bool IsBusy { get; set; }
        public INavigation Navigation { get; internal set; }

        public Task DisplayAlert(string title, string message, string cancel)
        {
            MessagingCenter.Send(this, AlertSignalName, new AlertArguments(title, message, cancel));
            return Task.CompletedTask;
        }
    }

    [ContentProperty("Content")]
    public class ContentPage : Page
    {
        public View Content { get; set; }
        public override IEnumerable<Element> LogicalChildren => Content == null ? Enumerable.Empty<Element>() : new[] { Content };
    }

    public class NavigationPage : Page, INavigation
    {
        readonly Stack<Page> stack = new Stack<Page>();

        public NavigationPage(Page root) { PushAsync(root); }

        public Page CurrentPage => stack.Peek();

        public override IEnumerable<Element> LogicalChildren => stack;

        public Task PushAsync(Page page)
        {
            page.Navigation = this;
            stack.Push(page);
            return Task.CompletedTask;
        }

        public Task<Page> PopAsync() => Task.FromResult(stack.Count > 1 ? stack.Pop() : null);
    }

    public class Application : Element
    {
        public Application() { Current = this; }

        public static Application Current { get; set; }
        public Page MainPage { get; set; }
        public ResourceDictionary Resources { get; set; } = new ResourceDictionary();
    }

    public sealed class AlertArguments
    {
        public AlertArguments(string title, string message, string cancel)
        {
            Title = title;
            Message = message;
            Cancel = cancel;
        }

        public string Title { get; }
        public string Message { get; }
        public string Cancel { get; }
    }

    public static class MessagingCenter
    {
        static readonly List<(string Message, Delegate Callback)> subscriptions = new List<(string, Delegate)>();

        public static void Subscribe<TSender, TArgs>(object subscriber, string message, Action<TSender, TArgs> callback) where TSender : class
        {
            // The subscriber argument is ignored and there is no Unsubscribe, unlike
            // Xamarin.Forms, where Unsubscribe drops a subscriber's callbacks, so each Subscribe
            // call here lasts for the life of the process.
            lock (subscriptions) subscriptions.Add((message, callback));
        }

        public static void Send<TSender, TArgs>(TSender sender, string message, TArgs args) where TSender : class
        {
            List<Action<TSender, TArgs>> callbacks;
            lock (subscriptions)
                callbacks = subscriptions.Where(s => s.Message == message).Select(s => s.Callback).OfType<Action<TSender, TArgs>>().ToList();
            foreach (var callback in callbacks)
                callback(sender, args);
        }
    }

    public static class Device
    {
        static readonly MainThread mainThread = new MainThread();

        /// <summary>Runs the action on the main thread; the task ends once it and every async void handler it started have finished.</summary>
        public static Task InvokeOnMainThreadAsync(Action action) => mainThread.Run(action);

        public static void BeginInvokeOnMainThread(Action action) => mainThread.Post(_ => action(), null);

        sealed class MainThread : SynchronizationContext
        {
            readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
            readonly List<TaskCompletionSource<bool>> waiting = new List<TaskCompletionSource<bool>>();
            Exception error;
            int pending;

            public MainThread()
            {
                new Thread(() =>
                {
                    SetSynchronizationContext(this);
                    foreach (var work in queue.GetConsumingEnumerable())
                    {
                        try { work(); }
                        catch (Exception ex) { error = ex; }
                        OperationCompleted();
                    }
                }) { IsBackground = true, Name = "Main thread" }.Start();
            }

            public Task Run(Action action)
            {
                var done = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                lock (waiting)
                {
                    waiting.Add(done);
                    pending++;
                }
                queue.Add(action);
                return done.Task;
            }

            public override void Post(SendOrPostCallback callback, object state)
            {
                OperationStarted();
                queue.Add(() => callback(state));
            }

            public override void OperationStarted()
            {
                lock (waiting) pending++;
            }

            public override void OperationCompleted()
            {
                lock (waiting)
                {
                    if (--pending > 0) return;
                    foreach (var done in waiting)
                        if (error == null) done.TrySetResult(true); else done.TrySetException(error);
                    waiting.Clear();
                    error = null;
                }
            }
        }
    }
}
