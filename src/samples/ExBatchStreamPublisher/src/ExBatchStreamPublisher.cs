/*
 * Command-line sample that opens a session on the realm named by the first argument, takes a
 * snapshot of the stream names under the data group root, then loops: it queues one round of
 * messages in a batch, executes it, and waits for a console line. The second argument picks
 * between a batch created with all stream names and an unbound batch where each send names its
 * stream.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarnoNia.Sys.Streams;
using GarnoNia.Sys.Data;

namespace GarnoNia.Nirvana.Samples
{
    class ExBatchStreamPublisher
    {
        private String rName;
        public ExBatchStreamPublisher(String[] args)
        {
            // Fewer than two arguments exits with code 2; Boolean.Parse throws for text other than
            // "true" or "false".
            if (args.Length < 2)
            {
                Console.WriteLine("realm name and flag indicating whether to broadcast to all streams required");
                Environment.Exit(2);
            }

            this.rName = args[0];
            bool broadcast = Boolean.Parse(args[1]);

            start(broadcast);

        }

        private void start(bool broadcastToAll)
        {
            Session session = new Session(this.rName);
            session.DataGroups.EnableAdmin = true;
            session.Initialize();

            Console.WriteLine("Initialized...");


            IDataGroupSession ds = session.DataGroups;


            IEnumerable<IDataStream> streams = ds.Root.Streams;
            // ToArray fixes the name list once, so streams added later get no messages.
            String[] streamNames = streams.Select((s) => s.Name).ToArray();

            if (broadcastToAll)
            {
                IBatch batch = ds.CreateStreamBatch(streamNames);

                int count = 0;
                while (true)
                {

                    String text = "Message: " + count;
                    batch.Send(new Message(text, new byte[0]));
                    Console.WriteLine("Sent Message : " + text);
                    count++;

                    // Sends are queued and executed once per round, so round 0 goes out as
                    // "Message: 0".
                    batch.Execute(true);
                    String input = Console.ReadLine();

                    if (input == null || input.Equals("q"))
                        break;

                }

            }
            else
            {
                // No stream names here; with streams a and b, round 0 sends "a : 0" then "b : 0".
                IBatch batch = ds.CreateStreamBatch(null);

                int count = 0;
                while (true)
                {
                    for (int i = 0; i < streamNames.Length; i++)
                    {
                        String text = streamNames[i] + " : " + count;
                        batch.Send(streamNames[i], new Message(text, new byte[0]));
                        Console.WriteLine("Sent Message : " + text);
                    }
                    count++;

                    batch.Execute(true);
                    String input = Console.ReadLine();

                    // A null line means input ended, which also stops the loop.
                    if (input == null || input.Equals("q"))
                        break;

                }
            }

            // Reached only after a loop breaks; an exception before it skips Dispose.
            session.Dispose();
        }

  
        static void Main(string[] args)
        {
            new ExBatchStreamPublisher(args);
        }

    }

}
