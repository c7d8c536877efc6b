namespace AnimalNsp
{
    /// <summary>
    /// A message between the game and the GMs, sent as JSON with its class name under "Type"
    /// </summary>
    public class Packet
    {
    }

    /// <summary>
    /// Tells the GMs that the UI is ready for packets
    /// </summary>
    public class UIMgrActive : Packet
    {
    }

    /// <summary>
    /// The texts of the briefing screen
    /// </summary>
    public class BriefingScreen : Packet
    {
        public string Briefing;
        public string MainBriefing;
        public string SpeciesBriefing;
        public string VotingTopic;
    }

    /// <summary>
    /// Starts a voting round with 2 or 3 options
    /// </summary>
    public class VotingStart : Packet
    {
        public string[] Options;
        public string Topic;
    }

    /// <summary>
    /// Time until the next voting round, in ticks of 100 ns
    /// </summary>
    public class NextVote : Packet
    {
        public long TicksToVote;
    }

    /// <summary>
    /// The outcome of a voting round
    /// </summary>
    public class VoteResult : Packet
    {
        public string Result;
    }

    /// <summary>
    /// The index of the option the player voted for
    /// </summary>
    public class VoteChoice : Packet
    {
        public int Choice;
    }

    /// <summary>
    /// An animal on the farm; IsPlayer marks the player's own
    /// </summary>
    public class NewAnimal : Packet
    {
        public int AnimalID;
        public Species Species;
        public AnimalColor Color;
        public string Gender;
        public string Hobby;
        public bool IsPlayer;
    }
}

namespace AnimalNsp.Chat
{
    /// <summary>
    /// A chat message in a history: who sent it and what it says
    /// </summary>
    public class Message
    {
        public Animal Sender;
        public string Text;
    }

    /// <summary>
    /// A chat packet; AnimalID is the other animal: the recipient going out (0 for group and
    /// public), the sender coming in
    /// </summary>
    public class ChatPacket : Packet
    {
        public int AnimalID;
        public string Message;
    }

    /// <summary>
    /// A message between the player and one other animal
    /// </summary>
    public class PrivateMessage : ChatPacket
    {
    }

    /// <summary>
    /// A message to the player's group
    /// </summary>
    public class GroupMessage : ChatPacket
    {
    }

    /// <summary>
    /// A message to the whole farm, shown in a bubble over its sender
    /// </summary>
    public class PublicMessage : ChatPacket
    {
    }
}
