/*
 * Bindings are added separately for reading and for writing, either as TagBinding objects or as
 * source strings. Start and StartWrite return the provider itself so calls can be chained, while
 * StartRead returns nothing. Callers can tell from IsStarted, IsReadStarted and IsWriteStarted
 * which parts are running.
 */
using System;
using System.Collections.Generic;
using DataAccess.CommonBinding;

namespace DataAccess.Interfaces
{
    /// <summary>
    /// Cyclic reading and writing of tag bindings through a data access server.
    /// </summary>
    public interface IDataAccessProvider
    {
        bool IsStarted { get; }

        bool IsReadStarted { get; }

        bool IsWriteStarted { get; }

        long ElapsedTimeOfReadProcessInMs { get; }

        int ReadInterval { get; set; }

        void AddReadBinding(TagBinding binding);

        void AddWriteBinding(TagBinding binding);

        void AddReadBinding(string source);

        void AddWriteBinding(string source);

        IEnumerable<TagBinding> GetReadBindings();

        void ResolveVariables();

        IDataAccessProvider Start();

        IDataAccessProvider StartWrite();

        void StartRead();

        /// <summary>
        /// Takes an Action and returns the provider, so it can sit in the same call chain as Start.
        /// </summary>
        IDataAccessProvider Inject(Action inject);

        void Stop();

        void Write(TagBinding binding, IComparable value);

        void Write(string source, IComparable value);
    }
}
