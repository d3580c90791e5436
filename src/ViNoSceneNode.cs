/*
 * Holds one SceneNodeData record for a game object: its name, parent name, position, rotation,
 * scale, atlas and texture path, alpha and display flags. ToByteCode writes a tag for this node,
 * then the record as string key/value pairs built by MakeHash, then whatever ToByteCodeInternal
 * adds. Reload applies the record's transform and alpha to this game object. Setting _RELOAD makes
 * the next Update run Reload once. Awake can deactivate the object and register it with GOCache.
 */
using UnityEngine;
using System.Collections;
using System.Text;

public class ViNoSceneNode : ViNode
{
    public bool activeAtStart = true;

    public SceneData.SceneNodeData singleNodeData = new SceneData.SceneNodeData();

    public string currentLoadedTexturePath;

    [HideInInspector]
    public bool isCacheObject = false;

    /// <summary>
    /// Returns whether current node makePixelPerfect or not.
    /// </summary>
    public bool makePixelPerfect { get; set; }

    /// <summary>
    /// Numbers go through ToString and booleans become the literal strings "true" or "false", so
    /// each numeric and flag entry is a string; name, parent and path entries keep their values as
    /// they are, null included.
    /// </summary>
    public static Hashtable MakeHash(SceneData.SceneNodeData data)
    {
        Hashtable ht = new Hashtable();

        ht["name"] = data.name;
        ht["parentname"] = data.parentname;
        ht["posX"] = data.posX.ToString();
        ht["posY"] = data.posY.ToString();
        ht["posZ"] = data.posZ.ToString();
        ht["rotX"] = data.rotX.ToString();
        ht["rotY"] = data.rotY.ToString();
        ht["rotZ"] = data.rotZ.ToString();
        ht["sclX"] = data.sclX.ToString();
        ht["sclY"] = data.sclY.ToString();
        ht["sclZ"] = data.sclZ.ToString();

        ht["uiAtlasName"] = data.uiAtlasName;

        ht["texturePath"] = data.texturePath;
        ht["alpha"] = data.alpha.ToString();

        ht["show"] = data.show ? "true" : "false";

        ht["makePixelPerfect"] = data.makePixelPerfect ? "true" : "false";

        return ht;
    }

    public override void ToScenarioScript(ref StringBuilder sb)
    {

    }

    public override void ToByteCode(ByteCodes code)
    {
        var byteCodes = new System.Collections.Generic.List<byte>();

        // The node tag goes in before the table pairs, and this node's entry is added to code
        // before ToByteCodeInternal runs, so this node's bytes come ahead of anything that call
        // adds.
        AddNodeCodeWithTag(byteCodes, this.name);
        var ht = MakeHash(singleNodeData);
        ByteCodeScriptTools.AddTablePairsCode(byteCodes, ht);
        byteCodes.Add(92);
        code.Add(byteCodes.ToArray());

        ToByteCodeInternal(code);
    }

    [HideInInspector]
    public bool _RELOAD;
    public void Reload()
    {
        var data = singleNodeData;
        if (data == null)
        {
            ViNoDebugger.LogWarning("SingleNodeData not attached.");
            return;
        }

        // GameObject.Find gives null when no active object has this name, and that null is passed
        // to SetTransform unchanged.
        GameObject parent = GameObject.Find(data.parentname);
        Vector3 pos = new Vector3(data.posX, data.posY, data.posZ);
        Vector3 rot = new Vector3(data.rotX, data.rotY, data.rotZ);
        Vector3 scl = new Vector3(data.sclX, data.sclY, data.sclZ);

        ViNoGOExtensions.SetTransform(data.name, this.gameObject, parent, pos, rot, scl);

        ViNoToolkit.ColorPanel cp = GetComponent<ViNoToolkit.ColorPanel>();
        // Alpha is applied only when a ColorPanel sits on this same game object; otherwise only
        // the transform changes.
        if (cp != null)
        {
            cp.alpha = data.alpha;
        }
    }

    void OnChangeTexture(string texPath)
    {
        this.currentLoadedTexturePath = texPath;
    }

    void Awake()
    {
        // Because this runs in Awake, an object with activeAtStart false is hidden before its
        // first frame; GOCache registration still happens afterwards.
        if (!this.activeAtStart)
        {
            this.gameObject.SetActive(false);
        }

        if (isCacheObject)
        {
            GOCache.Add(gameObject);
        }
    }

    void Update()
    {
        if (_RELOAD)
        {
            // The flag is cleared before Reload, so Reload runs once for each time the flag is
            // set, even when it returns early with a warning.
            _RELOAD = false;
            Reload();
        }
    }
}
