/*
 * Keeps a list of asynchronous callbacks that are added with += and removed with -=, and that
 * InvokeAsync runs one after another. The constructor is private, so an instance only comes into
 * being when += is applied to a null reference. One lock object guards adding, removing and the
 * copy taken before invoking.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WSClient.Common
{
    public class AsyncEvent<TEventArgs> where TEventArgs : EventArgs
    {
        private readonly List<Func<object, TEventArgs, Task>> invocationList;
        private readonly object locker;

        private AsyncEvent()
        {
            invocationList = new List<Func<object, TEventArgs, Task>>();
            locker = new object();
        }

        public static AsyncEvent<TEventArgs> operator +(AsyncEvent<TEventArgs> e, Func<object, TEventArgs, Task> callback)
        {
            if (callback == null) throw new NullReferenceException("callback is null");

            // A field that was declared but never assigned is null, so the first += creates the
            // event here and returns it for the assignment.
            if (e == null) e = new AsyncEvent<TEventArgs>();

            lock (e.locker)
            {
                e.invocationList.Add(callback);
            }

            return e;
        }

        public static AsyncEvent<TEventArgs> operator -(AsyncEvent<TEventArgs> e, Func<object, TEventArgs, Task> callback)
        {
            if (callback == null) throw new NullReferenceException("callback is null");

            // Using -= on an event that was never created leaves the reference null.
            if (e == null) return null;

            lock (e.locker)
            {
                // List.Remove drops only the first equal delegate, so a callback added twice still
                // runs once after a single removal.
                e.invocationList.Remove(callback);
            }

            return e;
        }

        public async Task InvokeAsync(object sender, TEventArgs eventArgs)
        {
            List<Func<object, TEventArgs, Task>> tmpInvocationList;

            // Invoking a copy lets callbacks add or remove handlers during invocation without
            // disturbing the loop.
            lock (locker)
            {
                tmpInvocationList = new List<Func<object, TEventArgs, Task>>(invocationList);
            }

            foreach (Func<object, TEventArgs, Task> callback in tmpInvocationList)
            {
                // Callbacks run in the order they were added, each awaited before the next. An
                // exception from one propagates, and the remaining callbacks are skipped.
                await callback(sender, eventArgs);
            }
        }
    }
}
