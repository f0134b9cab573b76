/*
 * Implements the script-table interface without reading any file. OnReload marks the table
 * initialized, and GetMemo returns the same fixed message whatever country code, mail type or
 * arguments it is given.
 */
using System;

namespace Shared
{
    class MailBoxMemoTable : ThreadSafeSingleton<MailBoxMemoTable>, IScriptTable
    {
        protected bool initialized;
        protected IScriptContext scriptContext;

        /// <summary>
        /// SourceName exposes a single-entry array, and OnReload never passes it to a loader.
        /// </summary>
        private readonly string[] sourceName = new string[] { string.Empty };

		#region IScriptTable
		
		public string LastError { get; set; }

        public string ClassName
        {
            get { return this.GetType().ToString(); }
        }

        public string[] SourceName
        {
            get { return sourceName; }
        }

        public bool IsInitialized()
        {
            return this.initialized;
        }

        public IScriptContext GetContext()
        {
            return this.scriptContext;
        }

        public void SetContext(IScriptContext context)
        {
            this.scriptContext = context;
        }

        /// <summary>
        /// Has nothing to publish, because the table keeps no staged data.
        /// </summary>
        public void ApplyTable()
        {
        }

        public bool OnReload()
        {
            try
            {
			}
            catch (Exception ex)
            {
                this.LastError = ex.Message;
                this.initialized = false;
				return false;
            }

            // Sets initialized before calling ApplyTable, the same order the other tables use
            // after a successful parse.
            this.initialized = true;
            this.ApplyTable();
			return true;
        }

        #endregion

        public string GetMemo(string countryCode, short mailType, params string[] args)
        {
            return "우편함 메시지입니다.";
        }
    }
}
