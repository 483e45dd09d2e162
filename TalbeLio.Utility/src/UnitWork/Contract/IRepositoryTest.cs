/*
 * Six parameterless test hooks that a repository test class implements for one EntityBase type.
 */
using TalbeLio.Utility.UnitWork.Entity;

namespace TalbeLio.Utility.UnitWork.Contract
{
    public interface IRepositoryTest<TEntity> where TEntity : EntityBase
    {
        void GetListTest();
        void GetCountTest();
        void GetByKeyTest();
        void GetTest();
        void ModifyTest();
        void RemoveTest();
    }
}
