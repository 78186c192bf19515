/// <summary>
/// Kinds of work an actor can be given.
/// </summary>
public class ActorWorker
{
    public enum WorkingType
    {
        NULL,
        Work_In_Building,
    }
}
