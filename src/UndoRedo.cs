/*
 * Keeps a fixed 16-slot history of list snapshots for undo and redo. Push puts a snapshot in slot
 * 0 and shifts the rest toward the end. Undo rotates slot 0 to the last slot and Redo rotates it
 * back, with undo_count and redo_count tracking how far each can go. GetLastOperation reads slot
 * 0, the state to show after each of these calls.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace MelleLor
{
    class UndoRedo
    {
        /// <summary>
        /// One snapshot: the list's items and the selected row index.
        /// </summary>
        public class UndoRedoItem
        {
            public ListViewItem[] item;
            protected int index;
            public UndoRedoItem(ListViewItem[] it, int ind)
            {
                this.index = ind;
                this.item = it;
            }
            public int Index { get { return index; } }
        }

        /// <summary>
        /// History size; at most 15 pushes are counted, one fewer than the number of slots.
        /// </summary>
        const int STACK_UNDOREDO_LEN = 16;

        UndoRedoItem[] operations;
        private int operations_count;
        private int undo_count, redo_count;

        /// <summary>
        /// Needs at least two counted states, because slot 0 is the one being shown and undo must
        /// have an earlier one to move to.
        /// </summary>
        public bool CanUndo
        {
            get
            {
                if (undo_count <= 1)
                    return false;
                else
                    return true;
            }
        }

        public bool CanRedo
        {
            get
            {
                if (redo_count <= 0)
                    return false;
                else
                    return true;
            }
        }

        public int OperationsCount
        {
            get { return operations_count; }
        }

        public UndoRedo()
        {
            this.operations = new UndoRedoItem[STACK_UNDOREDO_LEN];
        }

        public void Push(UndoRedoItem operation)
        {
            for (int i = 0; i < STACK_UNDOREDO_LEN - 1; i++)
            {
                // Shifts every slot one place toward the end, so whatever was in the last slot,
                // including a state that Undo moved there, is dropped.
                operations[STACK_UNDOREDO_LEN - 1 - i] = operations[STACK_UNDOREDO_LEN - 2 - i];
            }
            operations[0] = new UndoRedoItem(operation.item, operation.Index);
            // The counts stop at 15; past that, the oldest state falls out of the array while the
            // counts stay the same.
            if (undo_count < STACK_UNDOREDO_LEN - 1)
            {
                operations_count++;
                undo_count++;
            }
            // A new push discards the redo history.
            redo_count = 0;

        }

        public bool Undo()
        {
            if (undo_count > 0)
            {
                // Example: after pushes A, B, C the slots are [C, B, A, …] with undo_count 3; Undo
                // makes them [B, A, …, C] with undo_count 2 and redo_count 1, and GetLastOperation
                // returns B.
                undo_count--;
                redo_count++;
                UndoRedoItem it = operations[0];
                for (int i = 0; i < STACK_UNDOREDO_LEN - 1; i++)
                {
                    operations[i] = operations[i + 1];
                }
                operations[STACK_UNDOREDO_LEN - 1] = new UndoRedoItem(it.item, it.Index);
                // Returns false both when this undo brought the count to 0 and when there was
                // nothing to undo.
                if (undo_count == 0)
                    return false;
                return true;
            }
            return false;
        }

        public bool Redo()
        {
            if (redo_count > 0)
            {
                undo_count++;
                redo_count--;
                // Takes the state from the last slot, where Undo put it, and shifts everything
                // back, so [B, A, …, C] returns to [C, B, A, …].
                UndoRedoItem it = operations[STACK_UNDOREDO_LEN - 1];
                for (int i = 0; i < STACK_UNDOREDO_LEN - 1; i++)
                {
                    operations[STACK_UNDOREDO_LEN - 1 - i] = operations[STACK_UNDOREDO_LEN - 2 - i];
                }
                operations[0] = new UndoRedoItem(it.item, it.Index);
                if (redo_count == 0)
                    return false;
                return true;
            }
            return false;
        }

        public UndoRedoItem GetLastOperation()
        {
            return operations[0];
        }

        /// <summary>
        /// Empties every slot and resets the counters, so neither undo nor redo is possible until
        /// the next push.
        /// </summary>
        public void ClearStack()
        {
            operations = new UndoRedoItem[STACK_UNDOREDO_LEN];
            operations_count = 0;
            undo_count = 0;
            redo_count = 0;
        }
    }
}
