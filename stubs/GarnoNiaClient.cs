// Stand-in for the maker's messaging client library and realm server, written from the sample's calls alone:
// a realm is a local folder, and each file in it is one connected data stream, named after the file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GarnoNia.Sys.Data;

namespace GarnoNia.Sys.Data
{
    public class Message
    {
        public Message(String text, byte[] data)
        {
            this.Text = text;
        }

        public String Text { get; }
    }
}

namespace GarnoNia.Sys.Streams
{
    public interface IDataStream
    {
        String Name { get; }
    }

    public interface IBatch
    {
        void Send(Message message);
        void Send(String stream, Message message);
        void Execute(bool waitForResponse);
    }

    public interface IDataGroupSession
    {
        bool EnableAdmin { get; set; }
        DataGroup Root { get; }
        IBatch CreateStreamBatch(String[] streams);
    }

    public class DataGroup
    {
        public IEnumerable<IDataStream> Streams { get; internal set; } = new IDataStream[0];
    }

    record DataStream(String Name) : IDataStream;

    public class Session : IDataGroupSession, IDisposable
    {
        private String realm;

        public Session(String realmName)
        {
            this.realm = realmName;
        }

        public IDataGroupSession DataGroups
        {
            get { return this; }
        }

        public bool EnableAdmin { get; set; }
        public DataGroup Root { get; } = new DataGroup();

        public void Initialize()
        {
            if (!Directory.Exists(this.realm))
                throw new IOException("Realm unreachable: " + this.realm);

            if (this.EnableAdmin)
                this.Root.Streams = Directory.GetFiles(this.realm).Select((f) => new DataStream(Path.GetFileName(f))).ToArray();
        }

        public IBatch CreateStreamBatch(String[] streams)
        {
            return new Batch(this.realm, streams);
        }

        public void Dispose()
        {
        }
    }

    class Batch : IBatch
    {
        private String realm;
        private String[] streams;
        private List<(String, Message)> queued = new List<(String, Message)>();

        public Batch(String realm, String[] streams)
        {
            this.realm = realm;
            this.streams = streams;
        }

        public void Send(Message message)
        {
            foreach (String stream in this.streams)
                Send(stream, message);
        }

        public void Send(String stream, Message message)
        {
            this.queued.Add((stream, message));
        }

        public void Execute(bool waitForResponse)
        {
            foreach ((String stream, Message message) in this.queued)
                File.AppendAllText(Path.Combine(this.realm, stream), message.Text + "\n");
            this.queued.Clear();
        }
    }
}
