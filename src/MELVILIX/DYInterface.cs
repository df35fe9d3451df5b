/*
 * Contracts for pooling, per-frame update, enter/exit and destroy; the last two extend the update
 * contract.
 */
namespace MELVILIX
{
    public interface IDYClassPool
    {
        void Spawn();
        void DeSpawn();
    }

    public interface IDYDestroy : IDYUpdate
    {
        void DDestroy();
    }

    public interface IDYUpdate
    {
        void DUpdate(float dt);
    }

    public interface ILifeCycle : IDYUpdate
    {
        void Enter();
        void Exit();
    }
}
