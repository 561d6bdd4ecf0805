using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace MelleLor
{
    /// <summary>
    /// Linear undo history of list snapshots. Slot 0 is an empty starting state and current_state
    /// points at the active snapshot.
    /// </summary>
    class UndoRedo
    {
        public struct UndoRedoItem
        {
            public ListViewItem[] item_array;
            public int selected_index;
            public UndoRedoItem(ListViewItem[] arr, int index)
            {
                // Only the array is cloned; the ListViewItem objects inside are shared with the
                // list.
                item_array = (ListViewItem[])arr.Clone();
                selected_index = index;
            }
        }

        int current_state;
        List<UndoRedo.UndoRedoItem> undoRedoList = new List<UndoRedo.UndoRedoItem>();
        public UndoRedo()
        {
            undoRedoList.Add(new UndoRedo.UndoRedoItem());
            current_state = 0;
        }

        public string GetRedoContent()
        {
            if (undoRedoList.Skip(current_state + 1).Count() > 0)
            {
                return (undoRedoList.Skip(current_state + 1).First().selected_index).ToString();
            }
            else
            {
                return "";
            }
        }
        public string GetUndoContent()
        {
            if (undoRedoList.Take(current_state).Count() > 0)
            {
                return (undoRedoList.Take(current_state).Last().selected_index).ToString();
            }
            else
            {
                return "";
            }
        }
        /// <summary>
        /// There is no bounds check; callers must check GetUndoContent / GetRedoContent for an
        /// empty result first.
        /// </summary>
        public UndoRedoItem Undo()
        {
            current_state--;
            return undoRedoList[current_state];
        }
        public UndoRedoItem Redo()
        {
            current_state++;
            return undoRedoList[current_state];
        }
        public void Clear()
        {
            undoRedoList.Clear();
            undoRedoList.Add(new UndoRedo.UndoRedoItem());
            current_state = 0;
        }
        public void Push(UndoRedoItem item)
        {
            // Pushing after an undo drops every redo state beyond the current one, then adds the
            // new state as current.
            undoRedoList.RemoveRange(current_state + 1, (undoRedoList.Count() - 1) - current_state);
            undoRedoList.Add(item);
            current_state = current_state + 1;
        }
        public int Count()
        {
            return undoRedoList.Count;
        }
    }
}
