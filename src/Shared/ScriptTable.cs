/*
 * Links script tables with the context that loads them. A table names its source files, holds a
 * context and its last error, and can reload and apply itself. The context loads row data,
 * registers tables and reports which files failed.
 */
using System;

namespace Shared
{
    public interface IScriptContext
    {
        String PhysicalPath { get; }

        Boolean LoadFile(String[] sourceName, out String[] tableRowData);
        Boolean IsCompleted(out String[] failedFileList);
        void Regist(IScriptTable classInst);
        void WriteLog(String msg);
    }

    public interface IScriptTable
    {
        Boolean IsInitialized();
        IScriptContext GetContext();
        void SetContext(IScriptContext context);

        String ClassName { get; }
        String[] SourceName { get; }
        String LastError { get; set; }

        Boolean OnReload();
        void ApplyTable();
    }
}
