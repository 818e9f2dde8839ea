/*
 * Drives OpcServer against the stub server class. Read bindings poll at their group rate and raise
 * ValueReaded, write bindings send values that the reader then picks up, and OpcProvider keeps one
 * server per host and class. Bind records each read with the milliseconds elapsed since the
 * binding was made.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using OpcCom;

namespace ZENBERA.Shared.OPC.Tests
{
    public class OpcServerTests
    {
        private static readonly Guid ClsId = ServerEnumerator.StubClsId;

        private static OpcBinding Bind(string source, out BlockingCollection<(object Value, long Ms)> reads)
        {
            var binding = new OpcBinding { Source = source };
            var received = reads = new BlockingCollection<(object, long)>();
            var clock = Stopwatch.StartNew();
            binding.ValueReaded += (s, e) => received.Add((e.Value, clock.ElapsedMilliseconds));
            return binding;
        }

        /// <summary>
        /// Skips reads until the expected value arrives, giving up after 5 s without any read. It
        /// returns the text "timed out" instead of throwing, so a miss shows up in the assert as a
        /// wrong value.
        /// </summary>
        private static object WaitFor(BlockingCollection<(object Value, long Ms)> reads, object expected)
        {
            while (reads.TryTake(out var read, 5000))
                if (Equals(read.Value, expected))
                    return read.Value;
            return "timed out";
        }

        [Fact]
        public void Reader_polls_an_item_at_the_group_rate()
        {
            var server = new OpcServer("localhost", ClsId);
            server.AddReadBinding(100, Bind("Plant.Tank1.Level", out var reads));
            server.Start();

            // Every poll raises the event, even for an unchanged value.
            Assert.True(reads.TryTake(out var first, 5000));
            // The second poll is discarded. First and third are two 100 ms intervals apart, so the
            // gap must be at least 190 ms, allowing 10 ms of timer slack.
            reads.TryTake(out _, 5000);
            Assert.True(reads.TryTake(out var third, 5000));
            server.Stop();

            Assert.Equal(12.5, first.Value);
            Assert.Equal(12.5, third.Value);
            Assert.InRange(third.Ms - first.Ms, 190, 2000);
        }

        [Fact]
        public void Writer_writes_an_item_that_the_reader_reads_back()
        {
            var server = new OpcServer("localhost", ClsId);
            var binding = Bind("Plant.Tank1.Setpoint", out var reads);
            server.AddReadBinding(50, binding);
            server.AddWriteBinding(binding);
            server.Start();

            binding.WriteServer.Writer.WriteAsync(binding, 42.5);
            Assert.Equal(42.5, WaitFor(reads, 42.5));

            // Stop cancels both subscriptions; a new Start rebuilds them from the kept bindings.
            server.Stop();
            server.Start();
            server.Writer.WriteAsync(binding, 7);
            // Written as the int 7 but read back as 7.0, the item's double type.
            Assert.Equal(7.0, WaitFor(reads, 7.0));
            server.Stop();
        }

        [Fact]
        public void Unknown_items_and_unbound_writes_are_dropped()
        {
            var server = new OpcServer("localhost", ClsId);
            var known = Bind("Plant.Counter", out var knownReads);
            // The unknown item is added first, so the known one must keep polling despite it.
            server.AddReadBinding(50, Bind("Plant.NoSuchItem", out var unknownReads));
            server.AddReadBinding(50, known);
            server.Start();

            // Plant.Counter has no write binding, so the write never reaches the server.
            server.Writer.WriteAsync(known, 99);
            // Five reads of the counter's value 3 show that the write of 99 never landed.
            for (int i = 0; i < 5; i++)
            {
                Assert.True(knownReads.TryTake(out var read, 5000));
                Assert.Equal(3, read.Value);
            }
            server.Stop();
            // Checked only after Stop, so no read for the missing item happened during the whole
            // run.
            Assert.Empty(unknownReads);
        }

        [Fact]
        public void Provider_registers_one_server_per_host_and_class_and_moves_bindings_on_change()
        {
            Assert.NotNull(OpcProvider.AddServer("LOCALHOST", ClsId));
            // A second add of the same host and class returns null, as does plant-pc with the same
            // class.
            Assert.Null(OpcProvider.AddServer("LOCALHOST", ClsId));
            Assert.Null(OpcProvider.AddServer("plant-pc", ClsId));

            OpcProvider.GetServer("LOCALHOST", ClsId).AddReadBinding(50, Bind("Plant.Mixer.Speed", out var reads));
            // ChangeServer moves the bindings to the new host and class. The old entry disappears,
            // and the moved read binding goes on receiving values.
            OpcProvider.ChangeServer("127.0.0.1", ClsId, "LOCALHOST", ClsId);

            Assert.Null(OpcProvider.GetServer("LOCALHOST", ClsId));
            Assert.Equal(7, WaitFor(reads, 7));
            OpcProvider.Stop("127.0.0.1", ClsId);
            // Stop keeps the server registered but marks it as not started.
            Assert.False(OpcProvider.GetServer("127.0.0.1", ClsId).IsStarted);
        }
    }
}
