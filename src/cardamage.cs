/*
 * Deforms a car mesh on impact by pulling sampled vertices toward a precomputed "crashed" shape.
 * Start picks the mesh filters and reads the first one's vertices. When extractdamage is set, it
 * builds the neighbor lists (range) and the crashed vertex positions and writes both as script
 * text to filePath. It may then replace them with data from a component on the "Main Camera"
 * object, chosen by this transform's name. OnCollisionEnter turns the hit into a 0..1 strength and
 * passes the contact point to OnMeshForce, which edits only meshfilters[0]. range and resolution
 * must agree, because range has one entry per sampled vertex.
 */
using System;
using System.IO;
using UnityEngine;
using UnityScript;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class cardamage : MonoBehaviour
{
    /// <summary>
    /// Divisor that maps damped impact speed times contact alignment into 0..1; with 50, an aligned
    /// hit of 25 gives 0.5.
    /// </summary>
    public float maxCollisionStrength;
    /// <summary>
    /// Multiplier on the vertical part of the relative velocity, so a 10 unit/s vertical impact
    /// counts as 0.5 with the default 0.05.
    /// </summary>
    public float YforceDamp;
    /// <summary>
    /// World distance from the contact point inside which sampled vertices are deformed; Start
    /// squares it into sqrDemRange so OnMeshForce can compare sqrMagnitude without a square root.
    /// </summary>
    public float demolutionRange;
    /// <summary>
    /// When non-empty it replaces the child MeshFilter lookup; it must not be null, since Start
    /// reads its Length.
    /// </summary>
    public MeshFilter[] optionalMeshList;
    private MeshFilter[] meshfilters;
    private float sqrDemRange;
    /// <summary>
    /// Distance under which another vertex is listed as a neighbor of a sampled vertex during
    /// extraction.
    /// </summary>
    public float rangeradius;
    public float damageradius;
    /// <summary>
    /// Step between sampled vertices: vertices 0, resolution, 2*resolution and so on each get one
    /// range entry; 600 vertices at 60 gives 10 entries.
    /// </summary>
    public int resolution;
    public Mesh brokenmesh;
    /// <summary>
    /// Entry itm holds the vertex indices near sampled vertex itm*resolution.
    /// </summary>
    private Array range;
    private float[] vertdamage;
    /// <summary>
    /// Target crashed position for each mesh vertex, indexed like the mesh's vertex array.
    /// </summary>
    private Array crashedmesh;
    /// <summary>
    /// These two strings accumulate script-style array text that Start writes to filePath.
    /// </summary>
    private string rangestring;
    private string crashedmeshstring;
    private string filePath;
    public bool extractdamage;

    public cardamage()
    {
        maxCollisionStrength = 50f;
        YforceDamp = 0.05f;
        demolutionRange = 0.5f;
        rangeradius = 0.8f;
        damageradius = 0.03f;
        resolution = 60;
        range = new Array();
        crashedmesh = new Array();
        rangestring = "var range = new Array(";
        crashedmeshstring = "var crashedmesh = new Array(";
        filePath = "cardata.txt";
    }

    public virtual void Start()
    {
        // With no override and no MeshFilter in the children, indexing meshfilters[0] below
        // throws.
        if (optionalMeshList.Length > 0)
            meshfilters = optionalMeshList;
        else
            meshfilters = GetComponentsInChildren<MeshFilter>();
        Vector3[] vertices;
        vertices = meshfilters[0].mesh.vertices;
        if (extractdamage)
        {
            int rangeIndex;
            rangeIndex = 0;
            Array rangelist;
            rangelist = new Array();
            int vertexIndex;
            vertexIndex = 0;
            while (vertexIndex < vertices.Length)
            {
                Vector3 pos;
                // Scaled by this transform's scale, then rotated and offset by the first filter's
                // transform; OnMeshForce uses the same mapping, so distances stay comparable.
                pos = Vector3.Scale(vertices[vertexIndex], transform.localScale);
                Vector3 worldPos;
                worldPos = meshfilters[0].transform.position + meshfilters[0].transform.rotation * pos;
                int anchnum;
                anchnum = 0;
                Array anchlist;
                anchlist = new Array();
                string anchliststring;
                anchliststring = "new Array(";
                int otherIndex;
                otherIndex = 0;
                // Each sampled vertex is compared with every vertex, itself included, so with a
                // positive rangeradius every list contains at least its own index.
                while (otherIndex < vertices.Length)
                {
                    Vector3 possecond;
                    possecond = Vector3.Scale(vertices[otherIndex], transform.localScale);
                    Vector3 worldPossecond;
                    worldPossecond = meshfilters[0].transform.position + meshfilters[0].transform.rotation * possecond;
                    float dist;
                    dist = Vector3.Distance(worldPos, worldPossecond);
                    if (!(dist >= rangeradius))
                    {
                        anchlist.Push(otherIndex);
                        // A comma goes only before the second and later indices, so neighbors 0
                        // and 3 give "new Array(0,3".
                        if (anchnum != 0)
                            anchliststring = Boo.Lang.Runtime.RuntimeServices.op_Addition(anchliststring, ",");
                        anchliststring = Boo.Lang.Runtime.RuntimeServices.op_Addition(anchliststring, otherIndex);
                        anchnum++;
                    }
                    otherIndex++;
                }
                if (rangeIndex != 0)
                    rangestring = Boo.Lang.Runtime.RuntimeServices.op_Addition(rangestring, ", ");
                // Entries are separated by ", ", and each list gets its closing parenthesis here.
                rangestring = Boo.Lang.Runtime.RuntimeServices.op_Addition(rangestring, Boo.Lang.Runtime.RuntimeServices.op_Addition(anchliststring, ")"));
                anchliststring = Boo.Lang.Runtime.RuntimeServices.op_Addition(anchliststring, ")");
                rangelist[rangeIndex] = anchlist;
                // Three red axis lines of length 2*rangeradius mark each sampled vertex in the
                // Scene view.
                Debug.DrawLine(worldPos - new Vector3(0, rangeradius, 0), worldPos + new Vector3(0, rangeradius, 0), Color.red);
                Debug.DrawLine(worldPos - new Vector3(0, 0, rangeradius), worldPos + new Vector3(0, 0, rangeradius), Color.red);
                Debug.DrawLine(worldPos - new Vector3(rangeradius, 0, 0), worldPos + new Vector3(rangeradius, 0, 0), Color.red);
                rangeIndex++;
                vertexIndex += resolution;
            }
            range = rangelist;
            if (brokenmesh != null)
            {
                int n;
                n = 0;
                while (n < vertices.Length)
                {
                    Vector3 tmp;
                    // Every vertex is first pushed 0.2 toward the local origin; (1,0,0) becomes
                    // (0.8,0,0).
                    tmp = vertices[n] - vertices[n].normalized * 0.2f;
                    crashedmesh.Push(tmp);
                    n++;
                }
                Vector3[] damvertices;
                damvertices = brokenmesh.vertices;
                int i;
                // Each broken-mesh vertex within 0.1 of a mesh vertex blends that vertex toward a
                // shallower 0.08 inset: force is 1 at distance 0 and 0.5 at 0.05. Later matches
                // blend from the already blended value.
                for (i = 0; i < damvertices.Length; i++)
                {
                    int k;
                    k = 0;
                    while (k < vertices.Length)
                    {
                        float dist1;
                        dist1 = Vector3.Distance(damvertices[i], vertices[k]);
                        if (!(dist1 >= 0.1f))
                        {
                            float force;
                            force = 1 - dist1 / 0.1f;
                            crashedmesh[k] = Vector3.Lerp((Vector3)crashedmesh[k], vertices[k] - vertices[k].normalized * 0.08f, force);
                        }
                        k++;
                    }
                }
            }
            else
            {
                int m;
                m = 0;
                while (m < vertices.Length)
                {
                    Vector3 tmpVertex;
                    // Without a broken mesh, each vertex shrinks to 90% and gets random x and z
                    // offsets of up to ±0.05, so output differs between runs.
                    tmpVertex = vertices[m] * 0.9f;
                    tmpVertex.x = tmpVertex.x + (UnityEngine.Random.value - 0.5f) * 0.1f;
                    tmpVertex.z = tmpVertex.z + (UnityEngine.Random.value - 0.5f) * 0.1f;
                    crashedmesh.Push(tmpVertex);
                    m++;
                }
            }
            int j;
            // Both branches push one entry per vertex, so crashedmesh and vertices have the same
            // length here.
            for (j = 0; j < vertices.Length; j++)
            {
                if (j != 0)
                    crashedmeshstring = Boo.Lang.Runtime.RuntimeServices.op_Addition(crashedmeshstring, ",");
                // Each entry is written as "Vector3" followed by the vector's default text form,
                // which rounds to one decimal.
                crashedmeshstring = Boo.Lang.Runtime.RuntimeServices.op_Addition(crashedmeshstring, Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("Vector3", crashedmesh[j]), ""));
            }
            StreamWriter writer;
            // The relative path resolves against the working directory, and an existing file is
            // overwritten.
            writer = new StreamWriter(filePath);
            writer.WriteLine(Boo.Lang.Runtime.RuntimeServices.op_Addition(rangestring, ");"));
            writer.WriteLine();
            writer.WriteLine(Boo.Lang.Runtime.RuntimeServices.op_Addition(crashedmeshstring, ");"));
            writer.Flush();
            writer.Close();
        }
        // For these clone names, the data component on "Main Camera" replaces range and
        // crashedmesh, overriding anything extracted above. Other names keep the extracted data or
        // the constructor's empty arrays.
        if (transform.name == "dongy(Clone)")
        {
            dongydamagedata data0;
            data0 = (dongydamagedata)GameObject.Find("Main Camera").GetComponent(typeof(dongydamagedata));
            range = data0.range;
            crashedmesh = data0.crashedmesh;
        }
        else if (transform.name == "carol(Clone)")
        {
            caroldamagedata data1;
            data1 = (caroldamagedata)GameObject.Find("Main Camera").GetComponent(typeof(caroldamagedata));
            range = data1.range;
            crashedmesh = data1.crashedmesh;
        }
        else if (transform.name == "caldera(Clone)")
        {
            calderadamagedata data2;
            data2 = (calderadamagedata)GameObject.Find("Main Camera").GetComponent(typeof(calderadamagedata));
            range = data2.range;
            crashedmesh = data2.crashedmesh;
        }
        else if (transform.name == "haizler(Clone)")
        {
            haizlerdamagedata data3;
            data3 = (haizlerdamagedata)GameObject.Find("Main Camera").GetComponent(typeof(haizlerdamagedata));
            range = data3.range;
            crashedmesh = data3.crashedmesh;
        }
        // One zeroed float per vertex of the first mesh.
        vertdamage = (float[])new Array(vertices.Length).ToBuiltin(typeof(float));
        sqrDemRange = demolutionRange * demolutionRange;
    }

    public virtual void OnCollisionEnter(Collision collision)
    {
        if (collision.contacts.Length != 0)
        {
            Vector3 collisionVelocity;
            collisionVelocity = collision.relativeVelocity;
            collisionVelocity.y = collisionVelocity.y * YforceDamp;
            Vector3 dif;
            dif = transform.position - collision.contacts[0].point;
            float dif2;
            // Speed times the cosine between the contact normal and the direction to this object's
            // center. A normal pointing away gives a negative value, which the clamp turns into 0.
            // At speed 30 fully aligned, the strength is 30/50 = 0.6.
            dif2 = collisionVelocity.magnitude * Vector3.Dot(collision.contacts[0].normal, dif.normalized);
            OnMeshForce(collision.contacts[0].point, Mathf.Clamp01(dif2 / maxCollisionStrength));
        }
    }

    public virtual void OnMeshForce(Vector3 originPos, float force)
    {
        force = Mathf.Clamp01(force);
        Vector3[] vertices;
        // Reads the current, already deformed vertices, so repeated hits accumulate.
        vertices = meshfilters[0].mesh.vertices;
        int itm;
        itm = 0;
        int vertexIndex;
        vertexIndex = 0;
        int tot;
        tot = vertices.Length;
        // Walks the same samples as Start; itm counts samples so range[itm] lines up with vertex
        // vertexIndex.
        while (vertexIndex < tot)
        {
            Vector3 v;
            v = Vector3.Scale(vertices[vertexIndex], transform.localScale);
            Vector3 wp;
            wp = meshfilters[0].transform.position + meshfilters[0].transform.rotation * v;
            Vector3 dif;
            dif = wp - originPos;
            if (!(dif.sqrMagnitude >= sqrDemRange))
            {
                Array anchors;
                anchors = new Array(new object[] { range[itm] });
                int a;
                for (a = 0; a < anchors.length; a++)
                {
                    // Each move goes 30% of the remaining way toward the crashed position, so two
                    // hits on the same vertex cover 51%.
                    vertices[Boo.Lang.Runtime.RuntimeServices.UnboxInt32(anchors[a])] = Vector3.Lerp(vertices[Boo.Lang.Runtime.RuntimeServices.UnboxInt32(anchors[a])], (Vector3)crashedmesh[Boo.Lang.Runtime.RuntimeServices.UnboxInt32(anchors[a])], 0.3f);
                }
            }
            itm++;
            vertexIndex += resolution;
        }
        // The mesh is changed only when the array is written back, and the bounds are then
        // recomputed to match.
        meshfilters[0].mesh.vertices = vertices;
        meshfilters[0].mesh.RecalculateBounds();
    }

    public virtual void Main()
    {
    }
}
