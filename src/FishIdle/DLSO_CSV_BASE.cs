/*
 * Gives ScriptableObject tables a fixed load sequence. Read runs BeforeRead, then ReadCSV, then
 * AfterRead, then RefreshAssetData on itself. ReadCSV stores whatever ReadCSVBase returns in
 * infos. Write only calls AfterWrite.
 */
using DORLABEX.Util;
namespace FishIdle
{
    public class DLSO_CSV_BASE<T> : TableBase<T>, ITableRW
    {
        public string fileName = "forest";
        public bool Inited;

        protected PlayerData playerData => DataManager.Instance.playerData;


        // 重写的时候，必须调用基类的读取或者写入
        public virtual void Read()
        {
            this.BeforeRead();
            this.ReadCSV();
            this.AfterRead();
            RefreshAssetData(this);
        }


        public virtual void BeforeRead()
        {
        }

        public virtual void AfterRead()
        {
        }

        public virtual void Write()
        {
            this.AfterWrite();
        }

        public virtual void AfterWrite()
        {
        }

        public virtual T[] ReadCSV()
        {
            this.infos = this.ReadCSVBase<T>();
            return this.infos;
        }

        /// <summary>
        /// Returns null at this level, so unless a subclass overrides it, infos is null after Read
        /// and GetInfoLen reports -1.
        /// </summary>
        public virtual U[] ReadCSVBase<U>()
        {
            return null;
        }
    }
}
