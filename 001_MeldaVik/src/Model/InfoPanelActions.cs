/*
 * Bundles three callbacks that refresh the info panel at different scopes: every object grouped by
 * type, one group, or one object. They are stored as given and cannot be changed after
 * construction.
 */
using System;
using System.Collections.Generic;
using MeldaVik.Interfaces;

namespace MeldaVik.Model
{
    public class InfoPanelActions
    {
        public InfoPanelActions(
            Action<Dictionary<Type, List<IInfoObject>>> updateAll,
            Action<List<IInfoObject>> updateGroup, 
            Action<IInfoObject> updateObject)
        {
            UpdateAll = updateAll;
            UpdateGroup = updateGroup;
            UpdateObject = updateObject;
        }

        public Action<Dictionary<Type, List<IInfoObject>>> UpdateAll { get; }

        public Action<List<IInfoObject>> UpdateGroup { get; }

        public Action<IInfoObject> UpdateObject { get; }
    }
}
