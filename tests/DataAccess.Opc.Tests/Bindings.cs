using System;
using System.Threading.Tasks;
using DataAccess.CommonBinding;
using DataAccess.Service;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DataAccess.Opc.Tests
{
    /// <summary>Waits for what a provider reports on a binding.</summary>
    internal static class Bindings
    {
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);

        /// <summary>
        /// ServiceContext keeps the providers of the first Initialize for the whole process; each
        /// job test starts the program afresh.
        /// </summary>
        public static void ResetServiceContext()
        {
            foreach (string provider in new[] { nameof(ServiceContext.DataAccessProvider), nameof(ServiceContext.SystemDataAccessProvider) })
            {
                typeof(ServiceContext).GetProperty(provider).SetValue(null, null);
            }
        }

        public static Task ValueReaded(TagBinding binding, object expected)
        {
            var readed = new TaskCompletionSource();
            binding.ValueReaded += (_, e) =>
            {
                if (Equals(e.Value, expected))
                {
                    readed.TrySetResult();
                }
            };
            return readed.Task.WaitAsync(Timeout);
        }

        public static Task FailedReaded(TagBinding binding)
        {
            var failed = new TaskCompletionSource();
            binding.FailedReaded += (_, _) => failed.TrySetResult();
            return failed.Task.WaitAsync(Timeout);
        }
    }
}
