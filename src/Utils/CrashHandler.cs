/*
 * Collects exceptions from Unity's log and from the app domain's unhandled-exception event and
 * forwards each one not seen before to an Android Java class. Awake registers both handlers,
 * starts the Log coroutine and keeps the object across scene loads. The handlers only queue a
 * message and its stack trace; the coroutine drains both queues every half second through
 * SendCrash.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Utils
{

    public class CrashHandler : MonoBehaviour
    {
        /// <summary>
        /// Static, so stack traces already handled stay recorded for the process lifetime; a repeat
        /// of the same trace is dropped even when its message differs.
        /// </summary>
        static List<string> cacheHandledExceptions = new List<string>();
        CrashHandler instance;

        Queue<string> messages = new Queue<string>();
        Queue<string> stackTrace = new Queue<string>();

        void Awake()
        {
            if (instance == null)
            {
                AwakeOnce();
                instance = this;
                StartCoroutine(Log());
                DontDestroyOnLoad(this);
            }
            else if (instance != this)
            {
                Destroy(gameObject);
            }
        }

        void AwakeOnce()
        {
            RegisterExceptionHandlers();
        }

        void RegisterExceptionHandlers()
        {
            Debug.Log("Registering exception handlers");
            AppDomain.CurrentDomain.UnhandledException += HandleException;
            Application.logMessageReceived += HandleLog;
        }

        void HandleException(System.Object sender, UnhandledExceptionEventArgs eArgs)
        {
            Exception e = (Exception)eArgs.ExceptionObject;
            // Exceptions whose innermost cause is DirectoryNotFoundException only go to Debug.Log;
            // that raises a Log-type message, which HandleLog ignores, so they are never sent.
            if (e.GetBaseException() is System.IO.DirectoryNotFoundException)
            {
                Debug.Log(e.Message.ToString() + "\n" + e.StackTrace.ToString());
            }
            else
            {
                HandleLog(e.Message.ToString(), e.StackTrace.ToString(), LogType.Exception);
            }
        }

        void HandleLog(string message, string stackTraceString, LogType type)
        {
            if (type != LogType.Exception)
            {
                return;
            }
            if (cacheHandledExceptions.Contains(stackTraceString))
            {
                return;
            }
            cacheHandledExceptions.Add(stackTraceString);
            // Both queues are filled together, so the nth message pairs with the nth stack trace
            // when dequeued; the message reads "Exception:" plus the exception text.
            messages.Enqueue(type.ToString() + ":" + message);
            stackTrace.Enqueue(stackTraceString);
        }

        IEnumerator Log()
        {
            while (true)
            {
                // Sending happens here rather than in the log callback, so up to half a second can
                // pass between an exception and its send.
                yield return new WaitForSeconds(0.5f);
                while (messages.Count > 0 && stackTrace.Count > 0)
                {
                    SendCrash(messages.Dequeue(), stackTrace.Dequeue());
                }
            }
        }

        void SendCrash(string message, string stackTrace)
        {
            // The Java class name is the bundle identifier plus ".CrashReportHandler"; the using
            // block disposes the AndroidJavaClass after each call.
            using (AndroidJavaClass jc = new AndroidJavaClass(Application.bundleIdentifier + ".CrashReportHandler"))
            {
                jc.CallStatic("SendCrash", message, stackTrace);
            }
        }
    }

}
