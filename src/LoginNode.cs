/*
 * Login step that only logs its type name and marks itself finished when executed.
 */
using Ixberex;

namespace SydaTia.Game
{
    public class LoginNode : ExecuteNode
    {
        public override void OnExecute()
        {
            Log.i("ExecuteNode:" + this.GetType().Name);

            isFinish = true;
        }
    }
}
