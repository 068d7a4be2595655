using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[Collection("InGame")]
public class MoveTests
{
    /// <summary>In a match, another player's move goes through the server and runs its entity there.</summary>
    [Fact]
    public void AnotherPlayersMoveIsRelayedAndRunsItsEntity()
    {
        InGame.Lobby();
        using (var other = new BareClient("mover"))
        {
            other.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_JOIN_WORLD);
            NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_JOIN_WORLD);
            PlayerEntity b = null;
            InGame.StepUntil(() => (b = EntityManager.FindEntity<PlayerEntity>(e => e.NetObject.GetPropString("Name", "") == "mover")) != null && b.Ready, 3000);
            other.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_REQUEST_MOVE, (int)MovementMode.Run, 3f, 0f, 4f, 0f);
            InGame.StepUntil(() => Vector3.Distance(b.Position, new Vector3(3, 0, 4)) < 0.2f, 120);
            NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_LEAVE_CLONE_SCENE);
            InGame.Lobby();
        }
    }

    /// <summary>The joystick's axes move the main player along the camera while they are held, on the ground.</summary>
    [Fact]
    public void TheJoystickAxisMovesTheMainPlayer()
    {
        PlayerEntity me = InGame.Lobby();
        Vector3 start = me.Position;
        InputManager.UpdateAxis(InputManager.horizontalAxisName, 1);
        InGame.Step(15);
        InputManager.UpdateAxis(InputManager.horizontalAxisName, 0);
        InGame.Step(5);
        Vector3 moved = me.Position - start;
        Vector3 right = SceneManager.mainCamera.transform.right;
        Assert.True(Vector3.Dot(moved, right) > 1f, "moved " + moved);
        Assert.Equal(0f, me.Position.y, 3);
        Vector3 stopped = me.Position;
        InGame.Step(10);
        Assert.Equal(stopped, me.Position);
    }

    /// <summary>Two fingers drag on the touch image; each counts from its own start, so the first one moved right moves the player right.</summary>
    [Fact]
    public void EachFingersDragCountsFromItsOwnStart()
    {
        PlayerEntity me = InGame.Lobby();
        UITouchInput touch = new GameObject("touch", typeof(RectTransform), typeof(Image)).AddComponent<UITouchInput>();
        InGame.Step(1);
        touch.OnBeginDrag(new PointerEventData(null) { pointerId = 0, position = new Vector2(100, 100) });
        touch.OnBeginDrag(new PointerEventData(null) { pointerId = 1, position = new Vector2(400, 400) });
        Vector3 start = me.Position;
        touch.OnDrag(new PointerEventData(null) { pointerId = 0, position = new Vector2(300, 100) });
        InGame.Step(10);
        touch.OnDrag(new PointerEventData(null) { pointerId = 0, position = new Vector2(100, 100) });
        Object.Destroy(touch.gameObject);
        InGame.Step(2);
        Assert.True(Vector3.Dot(me.Position - start, SceneManager.mainCamera.transform.right) > 1f);
    }

    /// <summary>With 100 more entities than the player the frames run without an exception (the culling slots grow).</summary>
    [Fact]
    public void AHundredMoreEntitiesRunWithoutErrors()
    {
        InGame.Lobby();
        int errors = 0;
        var added = new List<BaseEntity>();
        Debug.logged = (type, text) => errors += type == LogType.Exception ? 1 : 0;
        for (int i = 0; i < 100; i++)
        {
            added.Add(EntityManager.CreateEntityFromNetObject(NetObjectManager.CreateClientObject(0)));
            EntityManager.AddEntity(added[i]);
        }
        InGame.Step(3);
        Debug.logged = null;
        added.ForEach(e => EntityManager.RemoveEntity(e.ID));
        Assert.Equal(0, errors);
    }

    /// <summary>The horse mount's seat is its model's z_zuo bind point.</summary>
    [Fact]
    public void AMountsSeatIsItsModelsBindPoint()
    {
        InGame.Lobby();
        var horse = (MountEntity)EntityManager.CreateClientEntityFromNetObject(NetObjectManager.CreateClientObject(4001001));
        InGame.StepUntil(() => horse.Ready, 100);
        Assert.Equal("z_zuo", horse.MountingPoint.name);
        horse.Remove(true);
    }

    /// <summary>Box tests count the collider's center: a box raised by it holds the box above; the foot point is its bottom's middle.</summary>
    [Fact]
    public void BoxCollidersCountTheirCenter()
    {
        PlayerEntity me = InGame.Lobby();
        BoxCollider above = new GameObject("above").AddComponent<BoxCollider>();
        above.transform.position = new Vector3(0, 3, 0);
        BoxCollider body = new GameObject("body").AddComponent<BoxCollider>();
        body.center = new Vector3(0, 3, 0);
        body.size = new Vector3(2, 2, 2);
        Assert.True(me.IsCollision(above, body));
        body.transform.SetParent(me.transform, false);
        Vector3 foot = me.GetBottomPoint();
        Object.Destroy(above.gameObject);
        Object.Destroy(body.gameObject);
        Assert.True(Vector3.Distance(me.transform.position + new Vector3(0, 2, 0), foot) < 0.001f);
    }

    /// <summary>
    /// In the match (scene_list_cfg 1002, drop height 10) the main player's drop ends just past 10 below
    /// its start, back in Run, and its one fall-dead costs one heart on the server: dead, then revived with 2 of 3
    /// and put back at its start.
    /// </summary>
    [Fact]
    public void AFallPastTheDropHeightSendsFallDeadOnce()
    {
        InGame.Lobby();
        NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_CREATE_ROOM);
        NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_ROOM_START);
        PlayerEntity me = null;
        InGame.StepUntil(() => NetObjectManager.GetCurSceneType() != SceneType.SCENE_LOGIC_TYPE_NORMAL && (me = (PlayerEntity)EntityManager.MainPlayer) != null && me.Ready);
        float top = me.Position.y;
        me.ChangeDropMoveMode();
        Assert.Equal(MovementMode.Drop, me.CurMovementMode);
        InGame.StepUntil(() => me.CurMovementMode == MovementMode.Run, 100);
        Assert.InRange(top - me.Position.y, 10f, 10.5f);
        InGame.StepUntil(() => me.NetObject.GetPropByte("Dead", 0) == 1);
        InGame.StepUntil(() => me.NetObject.GetPropByte("Dead", 0) == 0, 3000);
        Assert.Equal(2, me.NetObject.GetPropInt("HP", 0));
        Assert.Equal(top, me.Position.y);
        NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_LEAVE_CLONE_SCENE);
        InGame.Lobby();
    }

    /// <summary>
    /// A move names its mode first and switches the entity to it: another player's jump move puts
    /// its entity in Jump, the jump arcs to the point and ends by its time (1.5 s) back in Run.
    /// </summary>
    [Fact]
    public void AMoveInJumpModeSwitchesTheEntityUntilTheJumpEndsInRun()
    {
        InGame.Lobby();
        using (var other = new BareClient("jumper"))
        {
            other.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_JOIN_WORLD);
            NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_JOIN_WORLD);
            PlayerEntity b = null;
            InGame.StepUntil(() => (b = EntityManager.FindEntity<PlayerEntity>(e => e.NetObject.GetPropString("Name", "") == "jumper")) != null && b.Ready, 3000);
            Assert.Equal(MovementMode.Run, b.CurMovementMode);
            Vector3 to = b.Position + new Vector3(2, 0, 0);
            other.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_REQUEST_MOVE, (int)MovementMode.Jump, to.x, to.y, to.z, 0f, false);
            InGame.StepUntil(() => b.CurMovementMode == MovementMode.Jump, 120);
            int frames = 0;
            for (; b.CurMovementMode == MovementMode.Jump && frames < 120; frames++)
                InGame.Step(1);
            Assert.Equal(MovementMode.Run, b.CurMovementMode);
            Assert.InRange(frames, 44, 47);
            Assert.True(Vector3.Distance(new Vector3(b.Position.x, to.y, b.Position.z), to) < 0.1f, "at " + b.Position);
            NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_LEAVE_CLONE_SCENE);
            InGame.Lobby();
        }
    }
}
