// Stand-in for the Kochava tracking SDK: each event is recorded in a log line.
namespace Kochava
{
    /// <summary>
    /// Only Purchase here; Kochava's SDK defines many more standard event types.
    /// </summary>
    public enum EventType { Purchase }

    public class Event
    {
        public string name;
        public double price;
        internal EventType m_eType;

        public Event(EventType eventType)
        {
            m_eType = eventType;
        }
    }

    public static class Tracker
    {
        public static void SendEvent(Event ev)
        {
            UnityEngine.Debug.Log("kochava: " + ev.m_eType + " " + ev.name + " " + ev.price);
        }

        public static void SendEvent(string name)
        {
            UnityEngine.Debug.Log("kochava: " + name);
        }

        public static void SendEvent(string name, string data)
        {
            UnityEngine.Debug.Log("kochava: " + name + " " + data);
        }
    }
}
