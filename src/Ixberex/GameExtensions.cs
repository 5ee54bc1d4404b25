using System;

namespace Ixberex
{
    /// <summary>
    /// Prize handler, made by class name (e.g. from the wheel table).
    /// </summary>
    public interface IBaseHandler
    {
        void handler(int amount, params object[] param);
    }

    public static class GameExtensions
    {
        /// <summary>
        /// A new instance of the named class (full or simple name; a simple name is searched
        /// among the T classes of the game), or null (logged) when there is none or it is not a T.
        /// </summary>
        public static T CreateHandler<T>(string className) where T : class
        {
            Type type = Type.GetType(className) ?? Array.Find(typeof(T).Assembly.GetTypes(),
                t => t.Name == className && typeof(T).IsAssignableFrom(t));
            T handler = type == null ? null : Activator.CreateInstance(type, true) as T;
            if (handler == null)
            {
                Log.e("Handler class not found: " + className);
            }
            return handler;
        }

        public static bool IsRewardReady(string adName)
        {
            return TSingleton<AdsMgr>.S.GetAdInterface(adName).isAdReady;
        }

        /// <summary>
        /// Whether the install came from an ad campaign.
        /// </summary>
        public static bool IsAfNonOrganic()
        {
            return TSingleton<AttributionMgr>.S.isNonOrganic;
        }
    }

    /// <summary>
    /// Base of an SDK adapter's settings: names the class that adapts the SDK.
    /// </summary>
    [Serializable]
    public abstract class SDKAdapterConfig
    {
        public abstract string adapterClassName { get; }
    }

    /// <summary>
    /// Color settings module. The game reads no colors from it, so Init has nothing to load.
    /// </summary>
    public class ColorModule : TSingleton<ColorModule>
    {
        public void Init()
        {
        }
    }

    /// <summary>
    /// Daily sign-in module. The game offers no sign-in rewards, so there is nothing to set up.
    /// </summary>
    public class SignSystem : TSingleton<SignSystem>
    {
        public void InitSignSystem()
        {
        }
    }
}
