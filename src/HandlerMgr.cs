/*
 * A singleton cache that creates each handler by class name on first request and then returns that
 * same instance.
 */
using Ixberex;
using System.Collections.Generic;

namespace SydaTia.Game
{
    public class HandlerMgr : TSingleton<HandlerMgr>
    {
        private Dictionary<string, IBaseHandler> m_DicHandler = null;

        /// <summary>
        /// The dictionary exists only after this init runs, and GetHandlerByName depends on it.
        /// </summary>
        public override void OnSingletonInit()
        {
            base.OnSingletonInit();
            m_DicHandler = new Dictionary<string, IBaseHandler>();
        }

        public IBaseHandler GetHandlerByName(string className)
        {
            IBaseHandler handler = null;
            m_DicHandler.TryGetValue(className, out handler);
            if (handler == null)
            {
                handler = GameExtensions.CreateHandler<IBaseHandler>(className);
                m_DicHandler.Add(className, handler);
            }

            return handler;
        }
    }
}
