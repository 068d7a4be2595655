/*
 * Runs the role-creation screen: it fills in a random name on start, lets the player pick a girl
 * or a boy and edit the name, and sends the create request. OnClickEvent receives button clicks
 * and routes them by the sender's GameObject name. Update turns the heart model and casts a ray
 * from the UI camera on each left click, passing the name of the object hit to SetRoleAnimator.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ServerRoleParams
{
    public int Sex;
}

public class CreateRolePanel : UIBase
{
    public GameObject randomButton;
    public GameObject manButton;
    public GameObject girlButton;
    public GameObject enterGame;

    /// <summary>
    /// Stays 0 until a choice is made, then becomes 1 after the girl button or 2 after the boy
    /// button. This value is sent as the third CreateRole argument.
    /// </summary>
    public int selectRole = 0;

    public InputField roleName;

    public Camera UiCamera;

    public Animator Boy;
    public Animator Girl;
    public Transform redHeart;

    public Transform girlPos;

    public Transform boyPos;

    /// <summary>
    /// Loaded once, when the panel object is constructed, and used for every random name.
    /// </summary>
    RoleRandomNameCfgLoader m_roleRandomNameCfgLoader = ConfigManager.Get<RoleRandomNameCfgLoader>();


    protected override void Init()
    {
        roleName = GetTargetComponent<InputField>("inputRoleName");
        // Found by GameObject name, so the scene needs an object named _UICamera that has a Camera
        // component.
        UiCamera = GameObject.Find("_UICamera").GetComponent<Camera>();
    }

    private void Update()
    {
        // The int 2 is the angle and the scaled vector is only the axis, so the turn per frame
        // does not depend on the frame time.
        redHeart.transform.Rotate(Vector3.down * Time.deltaTime, 2);

        if (Input.GetMouseButtonUp(0)) //获取鼠标左键单击事件
        {
            var ray = UiCamera.ScreenPointToRay(Input.mousePosition); //获取以鼠标位置为起点相机发出的射线
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit)) //发射射线
            {
                SetRoleAnimator(hit.collider.gameObject.name);
                Debug.Log(hit.collider.gameObject.name);
            }
        }
    }

    protected override void OnStart()
    {
        PanelManager.ClosePanel("ChooseRolePanel", true);
        if (Data != null)
        {
            Data.GetInt(0);
        }

        DoSetRandomName();
    }

    public void SetRoleAnimator(string _roleName)
    {

    }

    IEnumerator AnimatorState()
    {
        yield return new WaitForSeconds(1.3f);
        Boy.SetBool("IsWin", false);
    }

    IEnumerator AnimatorState2()
    {
        yield return new WaitForSeconds(1.3f);
        Girl.SetBool("IsWin", false);
    }


    void DoSetRandomName()
    {
        string newName = m_roleRandomNameCfgLoader.RandomRoleName();
        roleName.text = newName;
    }

    void DoCreatRole()
    {
        var name = this.roleName.text;
        // Creation stops when the name is empty, whether or not a sex has been chosen.
        if (string.IsNullOrEmpty(name))
        {
            Debug.Log("昵称输入为空");
            return;
        }

        // The user type is set before CreateRole, so it is already in place when the request goes
        // out.
        NetworkManager.userType = NetworkUserType.CreateRole;
        NetworkManager.CreateRole(0, name, selectRole);
        
        // The name is saved as soon as the request is sent, before any reply arrives.
        PlayerPrefs.SetString("RoleName", name);
    }

    public void SelectlGirl()
    {
        selectRole = 1;
        Debug.Log("选择了女角色");
    }

    public void SelectBoy()
    {
        selectRole = 2;
        Debug.Log("选择了男角色");
    }

    public void OnClickEvent(EventTriggerType type, GameObject sender)
    {
        string name = sender.name;

        // Sender names not listed here are ignored.
        switch (name)
        {
            case "enterGame":
                DoCreatRole();
                break;
            
            case "random_name":
                DoSetRandomName();
                break;
            
            case "girl":
                SelectlGirl();
                break;
            
            case "boy":
                SelectBoy();
                break;
        }
    }
}
