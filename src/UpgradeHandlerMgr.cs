/*
 * Singleton that builds upgrade handlers from class names by reflection. It also tracks which
 * UpgradeInfo was upgraded last and how many times in a row. UpgradeHandler calls
 * SetLastUpGradeItem on each click upgrade of an item without requireUnlock. A repeat of the same
 * info increments continuousCount, and a different one resets it to 1.
 */
using UnityEngine;
using Ixberex;
using System;

namespace SydaTia.Game
{
    public class UpgradeHandlerMgr : TSingleton<UpgradeHandlerMgr>
    {
        UpgradeInfo m_Info;
        int m_ContinuousCount;
        public UpgradeHandlerMgr()
        {
        }

        public static UpgradeHandler CreateItemHandler(string className)
        {
            if(string.IsNullOrEmpty(className))
            {
                return null;
            }

            // Without an assembly-qualified name this searches only the calling assembly and core
            // library, so pass e.g. SydaTia.Game.IntUpgradeHandler.
            Type type = Type.GetType(className);
            // An unknown name is logged and yields null instead of throwing.
            if(type == null)
            {
                Log.e("Not Find Handler Class:" + className);
                return null;
            }

            try
            {
                // Passing true allows a non-public parameterless constructor; a type that is not
                // an UpgradeHandler gives null through the as cast, and construction exceptions
                // are logged and also give null.
                object handler = Activator.CreateInstance(type, true);
                return handler as UpgradeHandler;
            }
            catch(Exception e)
            {
                Log.e(e);
            }

            return null;
        }

        public int continuousCount
        {
            get
            {
                return m_ContinuousCount;
            }
            set
            {
                m_ContinuousCount = value;
            }
        }

        public UpgradeInfo info
        {
            get
            {
                return m_Info;
            }
        }

        public void SetLastUpGradeItem(UpgradeInfo info)
        {
            // E.g. upgrading A, A gives count 2 for A; then B switches to B with count 1.
            if(m_Info == info)
            {
                m_ContinuousCount++;
            }
            else
            {
                m_Info = info;
                m_ContinuousCount = 1;
            }
        }
    }
}
