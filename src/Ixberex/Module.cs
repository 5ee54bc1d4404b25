using System.Collections.Generic;

namespace Ixberex
{
    /// <summary>
    /// A part of the game added with GameMgr.AddCom: woken once, then ticked every frame.
    /// </summary>
    public class AbstractModule
    {
        internal void ComAwake()
        {
            OnComAwake();
        }

        internal void ComUpdate(float dt)
        {
            OnComUpdate(dt);
        }

        internal void ComLateUpdate(float dt)
        {
            OnComLateUpdate(dt);
        }

        protected virtual void OnComAwake()
        {
        }

        protected virtual void OnComUpdate(float dt)
        {
        }

        protected virtual void OnComLateUpdate(float dt)
        {
        }
    }

    /// <summary>
    /// One step of a start process: OnBegin once, then OnExecute on later frames until isFinish.
    /// </summary>
    public class ExecuteNode
    {
        public bool isFinish { get; protected set; }

        public virtual void OnBegin()
        {
        }

        public virtual void OnExecute()
        {
        }
    }

    /// <summary>
    /// Runs the appended nodes in order; the next node begins as soon as the current one finishes.
    /// </summary>
    public abstract class AbstractStartProcess : AbstractModule
    {
        private readonly Queue<ExecuteNode> m_Nodes = new Queue<ExecuteNode>();
        private ExecuteNode m_CurrentNode;

        protected abstract void InitExechuteContainer();

        protected void Append(ExecuteNode node)
        {
            m_Nodes.Enqueue(node);
        }

        protected override void OnComAwake()
        {
            InitExechuteContainer();
            BeginNext();
        }

        protected override void OnComUpdate(float dt)
        {
            if (m_CurrentNode == null)
            {
                return;
            }
            m_CurrentNode.OnExecute();
            if (m_CurrentNode.isFinish)
            {
                BeginNext();
            }
        }

        private void BeginNext()
        {
            m_CurrentNode = null;
            while (m_Nodes.Count > 0)
            {
                ExecuteNode node = m_Nodes.Dequeue();
                node.OnBegin();
                if (!node.isFinish)
                {
                    m_CurrentNode = node;
                    return;
                }
            }
        }
    }

    /// <summary>
    /// The application's root singleton: when first reached it configures libraries, the app
    /// environment, then starts the game.
    /// </summary>
    public abstract class AbstractApplicationMgr<T> : TMonoSingleton<T>
        where T : AbstractApplicationMgr<T>
    {
        public override void OnSingletonInit()
        {
            InitThirdLibConfig();
            InitAppEnvironment();
            StartGame();
        }

        protected abstract void InitThirdLibConfig();

        protected abstract void InitAppEnvironment();

        protected abstract void StartGame();
    }
}
