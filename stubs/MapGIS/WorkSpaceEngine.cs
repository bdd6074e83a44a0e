// Stand-in for the host's workspace engine (MapGIS.WorkSpaceEngine): the context-menu extension of the workspace tree.
using System;
using System.Collections.Generic;

namespace MapGIS.WorkSpaceEngine
{
    public interface IMenuItem
    {
        string Caption { get; }
    }

    public interface ISubItem : IMenuItem
    {
        IMenuItem[] Items { get; }
    }

    public interface IMenuExtander
    {
        IMenuItem[] GetItems();
    }

    public interface IWorkSpace
    {
        IMenuExtander GetMenuExtand(Type type);
        void SetMenuItemVisible(IMenuItem item, bool visible);
    }
}
