using System;
using System.Linq;
using System.Threading;

namespace TelriTor.Common.ConsoleApp
{
    /// <summary>
    /// Draws a turning character at a saved cursor position on a background thread, then returns
    /// the cursor to where the user left it.
    /// </summary>
    public class ConsoleSpinner : IDisposable
    {
        Thread thread;
        bool _disabled = false;
        /// <summary>
        /// Stores the current spinner character to be displayed
        /// </summary>
        int currentAnimationFrame = -1;
        /// <summary>
        /// The the update interval of the spinner
        /// </summary>
        int interval = 100;

        /// <summary>
        /// Determines whether the spinner is currently spinning
        /// </summary>
        bool isActive = false;

        /// <summary>
        /// Stores the last cursor position of the console, so the spinner can reset it after building itself
        /// </summary>
        int lastCursorLeft = 0;
        int lastCursorTop = 0;

        object lockSync = new object();

        public ConsoleSpinner()
        {
            // A non-positive LargestWindowWidth is taken to mean there is no usable console. Every
            // entry point checks _disabled first and returns.
            _disabled = Console.LargestWindowWidth <= 0;
            if (_disabled)
                return;

            lastCursorLeft = Console.CursorLeft;
            lastCursorTop = Console.CursorTop;
        }

        public ConsoleSpinner(bool start) : this()
        {
            if (_disabled)
                return;

            if (start)
                Start();
        }

        /// <summary>
        /// Static, so that spinners in different instances never interleave their move, draw and
        /// restore steps on the one shared console cursor.
        /// </summary>
        private static object lockAnim = new object();

        public void Start()
        {
            if (_disabled)
                return;

            lock (lockSync)
            {
                Console.CursorVisible = false;
                // Start a new thread for the spinner animation
                if (isActive == false)
                {
                    // Set before the thread starts, because Spin's loop exits at once while
                    // isActive is false.
                    isActive = true;
                    thread = new Thread(new ThreadStart(Spin));
                    thread.Start();
                }
            }
        }


        public void StartHere()
        {
            if (_disabled)
                return;

            SetPosition();
            Start();
        }

        public void Stop()
        {
            if (_disabled)
                return;

            lock (lockSync)
            {
                Console.CursorVisible = true;
                if (isActive == false)
                    return;

                isActive = false;
                
                // Spin sleeps 100 ms per frame, so 250 ms normally covers one pass plus the final
                // blanking.
                if (!thread.Join(250)) // Give the spinner 250 milliseconds to stop
                    thread.Abort(); // Or we just kill it
            }
        }

        public void SetPosition()
        {
            if (_disabled)
                return;

            SetPosition(Console.CursorLeft, Console.CursorTop);
        }

        public void SetPosition(int left, int top)
        {
            // Monitor locks are reentrant, so Stop and Start can take lockSync again on this
            // thread.
            lock (lockSync)
            {
                bool wasActive = isActive;

                // Stop must come before the position changes: Spin blanks lastCursorLeft/Top as it
                // exits, and moving them first would leave the old glyph on screen.
                Stop();
                lastCursorLeft = left;
                lastCursorTop = top;

                // Only a spinner that was running before the move is restarted at the new
                // position.
                if (wasActive)
                    Start();
            }
        }

        public bool IsSpinning
        {
            get { return isActive; }
        }

        private void Spin()
        {
            while (isActive)
            {
                // Frames run 0 to 3. Frame 3 resets the counter to -1, so the next increment draws
                // frame 0 again.
                currentAnimationFrame++;
                lock (lockAnim)
                {
                    // Store current cursor position of the user
                    int currentLeft = Console.CursorLeft;
                    int currentTop = Console.CursorTop;

                    // Move the cursor to the spinners position and print the current spinner character
                    Console.SetCursorPosition(lastCursorLeft, lastCursorTop);
                    switch (currentAnimationFrame)
                    {
                        case 0:
                            Console.Write("/");
                            break;
                        case 1:
                            Console.Write("-");
                            break;
                        case 2:
                            Console.Write("\\");
                            break;
                        case 3:
                            Console.Write("|");
                            currentAnimationFrame = -1;
                            break;
                    }

                    // Move the cursor back to the user
                    Console.SetCursorPosition(currentLeft, currentTop);
                }

                // Don't spin too fast...
                Thread.Sleep(interval);
            }
            // Runs once after the loop ends, so a stopped spinner never leaves a glyph behind.
            lock (lockAnim)
            {
                // Store current cursor position of the user
                int currentLeft = Console.CursorLeft;
                int currentTop = Console.CursorTop;

                // Move the cursor to the spinners position and print a space
                Console.SetCursorPosition(lastCursorLeft, lastCursorTop);
                Console.Write(" ");

                // Move the cursor back to the user
                Console.SetCursorPosition(currentLeft, currentTop);
            }

        }

        // Dispose the spinner by just calling the stop method
        public void Dispose()
        {
            Stop();
        }
    }

}
