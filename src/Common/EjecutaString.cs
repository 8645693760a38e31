using System.Data;

namespace Common
{
    /// <summary>
    /// The caller's SQL executor: runs the statement and returns its result sets.
    /// </summary>
    public delegate DataSet EjecutaString(string sql);
}
