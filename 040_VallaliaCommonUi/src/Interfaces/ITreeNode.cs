/*
 * Contract for a tree node. It provides a child list, a Contains check and a typed FindNode search
 * driven by a predicate on T. It also carries lock, selection and expansion state and a command
 * for double clicks.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace Vallalia.Common.Ui.Interfaces
{
    public interface ITreeNode
    {
        string Name { get; }

        IList<ITreeNode> ChildNodes { get; }

        bool Contains(ITreeNode node);

        ITreeNode FindNode<T>(Func<T, bool> predicate) where T : ITreeNode;

        bool IsLocked { get; }

        bool IsSelected { get; set; }

        bool IsExpanded { get; set; }

        ICommand DoubleClickedCommand { get; }
    }
}
