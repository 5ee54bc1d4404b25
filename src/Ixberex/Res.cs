using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// A loaded asset, by the name it was asked for.
    /// </summary>
    public interface IRes
    {
        string name { get; }
        Object asset { get; }
    }

    /// <summary>
    /// The loaded resources, shared by the loaders. There are no asset bundles on this platform:
    /// "Resources/X/Y" and a bare "Y" both load from Resources ("X/Y", "Y").
    /// </summary>
    [TMonoSingleton("[App]/ResMgr")]
    public class ResMgr : TMonoSingleton<ResMgr>
    {
        private class Res : IRes
        {
            public string name { get; set; }
            public Object asset { get; set; }
            public int refCount;
        }

        private const string RESOURCES_PREFIX = "Resources/";
        private readonly Dictionary<string, Res> m_ResMap = new Dictionary<string, Res>();

        /// <summary>
        /// Starts with no resource loaded.
        /// </summary>
        public void InitResMgr()
        {
            m_ResMap.Clear();
        }

        /// <summary>
        /// The resource of that name, or null when it is not loaded and createNew is false.
        /// </summary>
        public IRes GetRes(string name, bool createNew = false)
        {
            Res res;
            if (!m_ResMap.TryGetValue(name, out res) && createNew)
            {
                res = new Res { name = name };
                m_ResMap.Add(name, res);
            }
            return res;
        }

        internal IRes Retain(string name)
        {
            Res res = (Res)GetRes(name, true);
            res.refCount++;
            if (res.asset == null)
            {
                bool prefixed = name.StartsWith(RESOURCES_PREFIX);
                res.asset = Resources.Load(prefixed ? name.Substring(RESOURCES_PREFIX.Length) : name);
                if (res.asset == null)
                {
                    Log.w("Res not found: " + name);
                }
            }
            return res;
        }

        /// <summary>
        /// A resource no loader holds any more is forgotten.
        /// </summary>
        internal void Release(IRes res)
        {
            Res item = (Res)res;
            if (--item.refCount <= 0)
            {
                m_ResMap.Remove(item.name);
            }
        }
    }

    /// <summary>
    /// Loads a set of resources and holds them until Recycle2Cache.
    /// </summary>
    public class ResLoader
    {
        private readonly List<string> m_WaitLoad = new List<string>();
        private readonly List<IRes> m_Holding = new List<IRes>();

        /// <summary>
        /// The name only tells loaders apart when reading the code.
        /// </summary>
        public static ResLoader Allocate(string name = null)
        {
            return new ResLoader();
        }

        public void Add2Load(string path)
        {
            if (!m_WaitLoad.Contains(path))
            {
                m_WaitLoad.Add(path);
            }
        }

        /// <summary>
        /// Loads everything added; the assets are then found with ResMgr.GetRes.
        /// </summary>
        public void LoadSync()
        {
            foreach (string path in m_WaitLoad)
            {
                IRes res = ResMgr.S.GetRes(path);
                if (res == null || !m_Holding.Contains(res))
                {
                    m_Holding.Add(ResMgr.S.Retain(path));
                }
            }
            m_WaitLoad.Clear();
        }

        public Object LoadSync(string path)
        {
            Add2Load(path);
            LoadSync();
            return ResMgr.S.GetRes(path).asset;
        }

        /// <summary>
        /// Lets go of everything this loader holds.
        /// </summary>
        public void Recycle2Cache()
        {
            foreach (IRes res in m_Holding)
            {
                ResMgr.S.Release(res);
            }
            m_Holding.Clear();
            m_WaitLoad.Clear();
        }
    }

    /// <summary>
    /// A loader for resources kept for the whole run.
    /// </summary>
    public class ResHolder : TSingleton<ResHolder>
    {
        private readonly ResLoader m_Loader = ResLoader.Allocate("ResHolder");

        public ResLoader loader
        {
            get { return m_Loader; }
        }
    }

    /// <summary>
    /// App settings; InitAppConfig reads them from Resources/AppConfig (JSON) when present.
    /// </summary>
    public class AppConfig : TSingleton<AppConfig>
    {
        public bool dumpToFile;

        public void InitAppConfig()
        {
            TextAsset asset = Resources.Load<TextAsset>("AppConfig");
            if (asset != null && !string.IsNullOrEmpty(asset.text))
            {
                JsonConvert.PopulateObject(asset.text, this);
            }
        }
    }
}
