namespace SnipSnip.Managers
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;

    /// <summary>
    /// Keeps the images to go back and forth to. It holds its own copies, at most UndoHistory of
    /// them to undo; the oldest is dropped first.
    /// </summary>
    internal class UndoManager
    {
        private readonly LinkedList<Bitmap> undoStates = new LinkedList<Bitmap>();
        private readonly Stack<Bitmap> redoStates = new Stack<Bitmap>();

        /// <summary>
        /// Gets the number of states in the undo history, the shown image included, so 1 means
        /// there is nothing left to undo.
        /// </summary>
        internal int UndoStates
        {
            get { return this.undoStates.Count + 1; }
        }

        /// <summary>
        /// Gets the number of states left to redo
        /// </summary>
        internal int RedoStates
        {
            get { return this.redoStates.Count; }
        }

        /// <summary>
        /// Adds the image as it is before a change. A new change ends every redo.
        /// </summary>
        /// <returns><c>true</c> when a state was added; <c>false</c> when there is no image</returns>
        internal bool UndoAdd(Bitmap image)
        {
            if (image == null)
            {
                return false;
            }

            this.undoStates.AddLast((Bitmap)image.Clone());
            while (this.undoStates.Count > Convert.ToInt32(Properties.Settings.Default.UndoHistory))
            {
                this.undoStates.First.Value.Dispose();
                this.undoStates.RemoveFirst();
            }

            foreach (Bitmap state in this.redoStates)
            {
                state.Dispose();
            }

            this.redoStates.Clear();
            return true;
        }

        /// <summary>
        /// Goes back one state; the current image can then be redone
        /// </summary>
        /// <returns>The earlier image, which the caller owns, or null when there is nothing to undo</returns>
        internal Bitmap UndoChanges(Bitmap current)
        {
            if (this.undoStates.Count == 0 || current == null)
            {
                return null;
            }

            this.redoStates.Push((Bitmap)current.Clone());
            Bitmap state = this.undoStates.Last.Value;
            this.undoStates.RemoveLast();
            return state;
        }

        /// <summary>
        /// Goes forward one state; the current image can then be undone again
        /// </summary>
        /// <returns>The later image, which the caller owns, or null when there is nothing to redo</returns>
        internal Bitmap RedoChanges(Bitmap current)
        {
            if (this.redoStates.Count == 0 || current == null)
            {
                return null;
            }

            this.undoStates.AddLast((Bitmap)current.Clone());
            return this.redoStates.Pop();
        }
    }
}
