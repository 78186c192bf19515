using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// Keeps the island's actors: as many as the profile's buildings bring (owned count × AddActor
/// of each building type), standing in a row from the actor layer. Free actors are sent to
/// work in floor boxes; the actors of a job are saved in the floor box's worker slots (1, 2, …),
/// so a saved game puts them back at work.
/// </summary>
public class ActorController : MonoBehaviour
{
    static ActorController actorController = null;

    [Header("Actor")]
    public GameObject actorObj = null;
    public Transform tranActorLayer = null;

    [Header("WarActor")]
    public GameObject warActorObj = null;
    public Transform tranWarActorLayer = null;

    [Header("Setting")]
    // Distance between the idle points of two actors.
    public float actorSpacing = 0.6f;

    [Header("State")]
    public List<ActorObject> actors = new List<ActorObject>();

    void Awake()
    {
        actorController = this;
    }

    public static ActorController Instance()
    {
        return actorController;
    }
    //---------------------------
    /// <summary>
    /// Spawns the main-world actors and puts the workers of the floor boxes' saved jobs back at
    /// work.
    /// </summary>
    public void InitActor()
    {
        int count = GetActorCountOfProfile();
        for (int i = 0; i < count; i++)
        {
            CreateActor(actorObj, tranActorLayer);
        }

        List<FloorBox> floorBoxs = FloorController.Instance().GetFloorBoxs();
        for (int i = 0; i < floorBoxs.Count; i++)
        {
            if (floorBoxs[i].GetFloorState() != FloorBox.FloorState.IDLE)
            {
                RestoreWorker(floorBoxs[i]);
            }
        }
    }

    /// <summary>
    /// Spawns the war-world actors: the same number of actors, from the war actor prefab.
    /// </summary>
    public void InitWarActor()
    {
        int count = GetActorCountOfProfile();
        for (int i = 0; i < count; i++)
        {
            CreateActor(warActorObj, tranWarActorLayer);
        }
    }

    /// <summary>
    /// Removes every actor.
    /// </summary>
    public void ClearActor()
    {
        for (int i = 0; i < actors.Count; i++)
        {
            if (actors[i] != null)
            {
                Destroy(actors[i].gameObject);
            }
        }
        actors.Clear();
    }

    /// <summary>
    /// Matches the actors to the profile's buildings: missing actors are spawned; extra ones
    /// leave, free actors only, from the last.
    /// </summary>
    public void UpdateActorCount()
    {
        int count = GetActorCountOfProfile();
        while (actors.Count < count)
        {
            CreateActor(actorObj, tranActorLayer);
        }

        for (int i = actors.Count - 1; i >= 0 && actors.Count > count; i--)
        {
            if (actors[i].IsWorking() == false)
            {
                Destroy(actors[i].gameObject);
                actors.RemoveAt(i);
            }
        }
    }
    //---------------------------
    public int GetActorCount()
    {
        return actors.Count;
    }

    public ActorObject GetActor(int _index)
    {
        return actors[_index];
    }

    /// <summary>
    /// Number of actors without a job.
    /// </summary>
    public int GetFreeActorCount()
    {
        int count = 0;
        for (int i = 0; i < actors.Count; i++)
        {
            if (actors[i].IsWorking() == false) count++;
        }
        return count;
    }

    /// <summary>
    /// Sends _workerCount free actors to work in the floor box: they walk there and join its
    /// workers, and are saved in its worker slots. Null when fewer actors are free (nobody is
    /// sent). The two flags are passed without a stated meaning; they change nothing.
    /// </summary>
    public List<ActorObject> CallActorWorkInBuilding(FloorBox _floorBox, int _workerCount, bool _flag1, bool _flag2)
    {
        if (GetFreeActorCount() < _workerCount) return null;

        DataObject.UserFloorBox userFloorBox = StaticHelper.GetFloorBox(_floorBox.GetID());
        List<ActorObject> workers = new List<ActorObject>();
        for (int i = 0; i < actors.Count && workers.Count < _workerCount; i++)
        {
            ActorObject actor = actors[i];
            if (actor.IsWorking()) continue;

            actor.WorkInBuilding(_floorBox, true);
            _floorBox.AddWorker(actor);
            workers.Add(actor);

            SaveWorker(userFloorBox, workers.Count, actor.GetActorID());
        }
        return workers;
    }
    //---------------------------
    /// <summary>
    /// Actors the profile's buildings bring.
    /// </summary>
    int GetActorCountOfProfile()
    {
        int count = 0;
        foreach (Building.BuildingType type in System.Enum.GetValues(typeof(Building.BuildingType)))
        {
            count += StaticHelper.GetCountOfActorBuildIn(type);
        }
        return count;
    }

    ActorObject CreateActor(GameObject _prefab, Transform _tranLayer)
    {
        // Ids stay unique after actors have left: the next id follows the highest.
        int actorID = 0;
        for (int i = 0; i < actors.Count; i++)
        {
            actorID = Mathf.Max(actorID, actors[i].GetActorID() + 1);
        }

        GameObject obj = (GameObject)Instantiate(_prefab, _tranLayer);
        obj.name = string.Format("Actor_{0}", actorID);
        obj.transform.localScale = Vector3.one;
        obj.SetActive(true);

        ActorObject actor = obj.GetComponent<ActorObject>();
        actor.Init(actorID, _tranLayer.position + new Vector3(actorID * actorSpacing, 0f, 0f));
        actors.Add(actor);
        return actor;
    }

    /// <summary>
    /// Puts the actors saved in the floor box's worker slots back at work there at once; a saved
    /// actor that is missing or busy is replaced by a free one, who is saved in its slot.
    /// </summary>
    void RestoreWorker(FloorBox _floorBox)
    {
        DataObject.UserFloorBox userFloorBox = StaticHelper.GetFloorBox(_floorBox.GetID());
        List<ObscuredInt> slots = new List<ObscuredInt>(userFloorBox.getUserWorker().Keys);

        for (int i = 0; i < slots.Count; i++)
        {
            int slot = slots[i];
            int actorID = userFloorBox.getUserWorker()[slot].getActorID();

            ActorObject actor = actors.Find(a => a.GetActorID() == actorID);
            if (actor == null || actor.IsWorking())
            {
                actor = actors.Find(a => a.IsWorking() == false);
                if (actor == null) return;
                SaveWorker(userFloorBox, slot, actor.GetActorID());
            }

            actor.WorkInBuilding(_floorBox, false);
            _floorBox.AddWorker(actor);
        }
    }

    void SaveWorker(DataObject.UserFloorBox _userFloorBox, int _slot, int _actorID)
    {
        DataObject.UserWorker worker = new DataObject.UserWorker();
        worker.actorID = _actorID;
        _userFloorBox.userWorker[_slot.ToString()] = worker;
        _userFloorBox.getUserWorker()[_slot] = worker;
    }
}
