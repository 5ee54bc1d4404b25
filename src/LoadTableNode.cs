/*
 * Startup step that adds the table module, then reports finished only once that module's load flag
 * is set.
 */
using Ixberex;

namespace SydaTia.Game
{
    public class LoadTableNode : ExecuteNode
    {
        private TableModule m_TableModule = null;
        public override void OnBegin()
        {				//主动加载配置文件并解析
            Log.i("ExecuteNode:" + this.GetType().Name);

            m_TableModule = GameMgr.S.AddCom<TableModule>();
        }

        public override void OnExecute()
        {
            // Recomputed on every OnExecute call, so completion follows the module's flag.
            isFinish = m_TableModule.isTableLoadFinish;
        }
    }
}
