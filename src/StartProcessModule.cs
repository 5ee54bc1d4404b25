/*
 * Defines the startup sequence by appending environment setup, table loading, module
 * initialization and login, in that order.
 */
using Ixberex;

namespace SydaTia.Game
{
    public class StartProcessModule : AbstractStartProcess
    {
        protected override void InitExechuteContainer()
        {
            Append(new InitEnvironmentNode());
            // 加载资源信息配置表相关
            Append(new LoadTableNode());
            Append(new InitModuleNode());
            Append(new LoginNode());
        }
    }
}
