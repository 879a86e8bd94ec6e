/*
 * Reads a COLLADA document into one renderable Object3D. LoadColladaFile loads the file into the
 * static Collada_model and hands it to Binding_DAE_Data, which walks every mesh geometry, places
 * its triangles with a node matrix or an up-axis rotation, scales them by the asset unit, and
 * flattens the results into vertex, index, normal and color arrays. GetMatrix and its recursive
 * Find_ helpers find the scene node that instances a geometry and collect its transforms and bound
 * materials, and the Get_ members resolve those materials to effect colors. Every lookup reads the
 * shared Collada_model, so a document must be loaded before any of them runs. SaveCollada and
 * Save2File only print mesh sources and inputs to the console.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OpenTK.Mathematics;
using OpenTK.Graphics.OpenGL4;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.OpenGL;

namespace EVRALIX.Common.FileFormats
{
    /// <summary>
    /// All members and state are static, so each load replaces the shared document and each binding
    /// rebuilds the shared DAE_ lists.
    /// </summary>
    public class ColladaModel
    {
        /// <summary>
        /// Holds the document last loaded by SaveCollada or LoadColladaFile. GetMatrix, the Find_
        /// helpers and the Get_ color lookups read it instead of taking a document argument, so it
        /// has to hold the same document that is being bound, and Save2File needs it to be set.
        /// </summary>
        public static COLLADA Collada_model = null;
        //  Geomerties
        public static List<object> DAE_Polys = new List<object>();
        /// <summary>
        /// Holds the positions of every triangle built by Binding_DAE_Data, one three-element array
        /// per triangle, already transformed and unit-scaled. It is cleared at the start of each
        /// binding and then filled from all mesh geometries of the document.
        /// </summary>
        public static List<Vector3[]> DAE_vertTriagles = new List<Vector3[]>();
        /// <summary>
        /// Holds the per-triangle normals, three unit-length vectors each. It is filled only for
        /// meshes whose vertices element has a NORMAL input, so its count can be lower than that of
        /// DAE_vertTriagles.
        /// </summary>
        public static List<Vector3[]> DAE_normalTriagles = new List<Vector3[]>();
        public static List<Vector4[]> DAE_VertColor = new List<Vector4[]>();
        /// <summary>
        /// Flat color list with three equal entries per triangle, one per corner. Entries 3n to
        /// 3n+2 belong to triangle n of DAE_vertTriagles, which matches the flattened vertex array.
        /// </summary>
        public static List<Vector4> DAE_pteffectcolors = new List<Vector4>();
        /// <summary>
        /// Loads inputFileName into Collada_model and prints each mesh's float sources, plus the
        /// inputs and index string of its vertices and triangles elements, to the console. It then
        /// writes the document back out beside the input. The walk only reads, so the document
        /// saved is the one Load returned.
        /// </summary>
        public static void SaveCollada(string inputFileName)
        {
            List<Vector3> vertexList = new List<Vector3>();
            Collada_model = COLLADA.Load(inputFileName);

            // get library geometries and iterate through them
            foreach (object libobj in Collada_model.Items)
            {
                library_geometries library_geoms = libobj as library_geometries;
                if (library_geoms != null)
                {
                    foreach (geometry model_geom in library_geoms.geometry)
                    {
                        mesh surface_mesh = model_geom.Item as mesh;
                        if (surface_mesh != null)
                        {
                            foreach (source s in surface_mesh.source)
                            {
                                // get float array and iterate through
                                float_array float_a = s.Item as float_array;
                                if (float_a != null)
                                {
                                    Console.Write("Geometry {0} source {1} : ", model_geom.id, s.id);
                                    foreach (double f in float_a.Values)
                                    {
                                        Console.Write("{0} ", f);
                                    }
                                    Console.WriteLine();
                                }
                            }
                            // iterate through vertices and primitive elements
                            foreach (object o in surface_mesh.Items)
                            {
                                // Only vertices and triangles entries are reported; other entries
                                // in the mesh pass without output.
                                if (o is vertices)
                                {
                                    vertices v = o as vertices;
                                    InputLocal[] inputs = v.input;
                                    foreach (InputLocal i in inputs)
                                    {
                                        Console.WriteLine("\t Semantic {0} Source {1}", i.semantic, i.source);
                                    }
                                }
                                else if (o is triangles)
                                {
                                    triangles t = o as triangles;
                                    InputLocalOffset[] inputs = t.input;
                                    foreach (InputLocalOffset i in inputs)
                                    {
                                        Console.WriteLine("\t Semantic {0} Source {1} Offset {2}", i.semantic, i.source, i.offset);
                                    }
                                    // t.p is the raw space-separated index string and is printed
                                    // unparsed.
                                    Console.WriteLine("\t Indices {0}", t.p);
                                }
                            }
                        }
                    }
                }
            }
            // The copy goes beside the source: for input 'a.dae' the output file is
            // 'a.dae.test.dae', so the loaded file itself is not overwritten.
            Collada_model.Save(inputFileName + ".test.dae");
        }
        /// <summary>
        /// Loads the file and binds all its meshes into one Object3D that is appended to m_objects.
        /// Any exception from loading or binding is shown to the user and reported as false.
        /// Because the append is the last step of binding, a false result means nothing was added
        /// to m_objects.
        /// </summary>
        public static bool LoadColladaFile(string inputFileName
               , List<object> m_objects,EVRALIX.Common.Geometry.Point3D position, Bounds boundValues, OpenGL.Viewer viewer,bool isView3D)
        {
            List<Vector3> vertices = new List<Vector3>();
            try
            {
                // Replaces the static document before binding, so the later matrix and color
                // lookups resolve against this file.
                Collada_model = COLLADA.Load(inputFileName);
                Binding_DAE_Data(Collada_model, m_objects,position,boundValues,viewer, isView3D);
                return true;
            }
            catch (Exception ex)
            {
                // The user sees the full exception text, including the stack trace that
                // Exception.ToString adds.
                DialogService.Show(ex.ToString());
                return false;
            }
        }
        /// <summary>
        /// Prints the same console dump as SaveCollada for the document already held in
        /// Collada_model, without loading or saving anything. It needs a prior load.
        /// </summary>
        public static void Save2File()
        {
            // get library geometries and iterate through them
            foreach (object libobj in Collada_model.Items)
            {
                library_geometries library_geoms = libobj as library_geometries;
                if (library_geoms != null)
                {
                    foreach (geometry model_geom in library_geoms.geometry)
                    {
                        mesh surface_mesh = model_geom.Item as mesh;
                        if (surface_mesh != null)
                        {
                            foreach (source s in surface_mesh.source)
                            {
                                // get float array and iterate through
                                float_array float_a = s.Item as float_array;
                                if (float_a != null)
                                {
                                    Console.Write("Geometry {0} source {1} : ", model_geom.id, s.id);
                                    foreach (double f in float_a.Values)
                                    {
                                        Console.Write("{0} ", f);
                                    }
                                    Console.WriteLine();
                                }
                            }
                            // iterate through vertices and primitive elements
                            foreach (object o in surface_mesh.Items)
                            {
                                if (o is vertices)
                                {
                                    vertices v = o as vertices;
                                    InputLocal[] inputs = v.input;
                                    foreach (InputLocal i in inputs)
                                    {
                                        Console.WriteLine("\t Semantic {0} Source {1}", i.semantic, i.source);
                                    }
                                }
                                else if (o is triangles)
                                {
                                    triangles t = o as triangles;
                                    InputLocalOffset[] inputs = t.input;
                                    foreach (InputLocalOffset i in inputs)
                                    {
                                        Console.WriteLine("\t Semantic {0} Source {1} Offset {2}", i.semantic, i.source, i.offset);
                                    }
                                    Console.WriteLine("\t Indices {0}", t.p);
                                }
                            }
                        }
                    }
                }
            }
        }      
        /// <summary>
        /// Builds one Object3D from every mesh geometry in cmodel and appends it to m_objects. For
        /// each geometry it chooses a 4x4 placement matrix, transforms and scales the positions and
        /// the vertex-element normals, assembles triangles from the VERTEX indices of each
        /// triangles element, and gives each triangle its material color. The results collect in
        /// the static DAE_ lists and are flattened at the end into non-indexed arrays. A null
        /// cmodel returns without touching m_objects; otherwise exactly one object is added, even
        /// when no triangle was found.
        /// </summary>
        public static void Binding_DAE_Data(COLLADA cmodel, List<object> m_objects, EVRALIX.Common.Geometry.Point3D position, Bounds boundValues, OpenGL.Viewer viewer,bool isView3D)
        {
            // These loop counters are shared by the matrix product and the vertex loops; each loop
            // resets the counter it uses before starting.
            int i = 0, j = 0, k = 0, kk = 0;
            int[] pos = new int[4];
            string[] _tempstring;
            Vector3 _tempVector3;
            List<List<Vector3>> pList = new List<List<Vector3>>();
            List<List<string>> pStrlistList = new List<List<string>>();
            List<List<string>> pStrlistList2 = new List<List<string>>();
            // Holds one index list per matching VERTEX input of a triangles element; the code
            // below always works on the last list added.
            List<List<int>> pintlistList = new List<List<int>>();
            List<List<Vector3>> pVect3DList = new List<List<Vector3>>();
            Vector3[] pp = new Vector3[3];
            Vector3[] pNormalVect3D;
            if (cmodel == null)
            {
                return;
            }
            // Resetting these three lists keeps triangles from an earlier binding out of this
            // object; all meshes of this document then append to the same lists.
            DAE_vertTriagles.Clear();
            DAE_normalTriagles.Clear();
            DAE_pteffectcolors.Clear();

            // Scale factor applied to every position and normal: the asset's meters-per-unit, or 1
            // when no unit is given. A file in centimeters declares 0.01, so a coordinate of 250
            // becomes 2.5.
            var unit = cmodel.asset.unit != null ? cmodel.asset.unit.meter : 1.0;

            // get library geometries and iterate through them
            foreach (object libobj in cmodel.Items)
            {
                library_geometries library_geoms = libobj as library_geometries;              
                if (library_geoms != null)
                {
                    foreach (geometry model_geom in library_geoms.geometry)
                    {
                        // A geometry whose Item is not a mesh is skipped.
                        mesh surface_mesh = model_geom.Item as mesh;
                        if (surface_mesh != null)
                        {
                            List <instance_material> in_matrerials = new List<instance_material>();
                            List<matrix> matriz1 = new List<matrix>();
                            // Finds the scene node that instances this geometry. matrix is that
                            // node's own matrix or null, in_matrerials holds the materials bound
                            // there, and matriz1 holds the matrices of its ancestors, nearest
                            // first. in_matrerials is never null, because GetMatrix assigns a list
                            // before it starts searching.
                            matrix matrix = GetMatrix(model_geom.id, out in_matrerials, out matriz1);
                            float[,] pmatrix = new float[4, 4];


                            // A found node matrix takes precedence. The up-axis rotation below is
                            // used only when no matrix was found, so a geometry placed by a node
                            // is not also rotated by up_axis.
                            if (matrix != null)
                            {
                                // Putting the node's own matrix first gives [own, parent, ...,
                                // root], and reversing that gives [root, ..., parent, own].
                                matriz1.Insert(0,matrix);
                                if (matriz1.Count > 1)
                                {                                   
                                    matriz1.Reverse();
                                    float[,] mymatrix = new float[4, 4];
                                    mymatrix[1, 1] = 1; mymatrix[2, 2] = 1; mymatrix[3, 3] = 1; mymatrix[0, 0] = 1;
                                    // Accumulates mymatrix = mymatrix * M for each matrix in
                                    // root-to-own order, so the product is root * ... * parent *
                                    // own and a point is moved by its own matrix first. With a
                                    // parent that translates by (10,0,0) and an own matrix that
                                    // scales by 2, the point (1,0,0) becomes (2,0,0) and then
                                    // (12,0,0).
                                    for ( j= 0; j < matriz1.Count; j++)
                                    {
                                        int ipos = 0;
                                        float[,] pmatrix2 = new float[4, 4];
                                        // COLLADA lists matrix values row by row, so Values[4*k +
                                        // kk] fills row k, column kk. The translation therefore
                                        // lands in column 3, coming from Values[3], [7] and [11].
                                        for (k = 0; k < 4; k++)
                                        {
                                            for (kk = 0; kk < 4; kk++)
                                            {

                                                pmatrix2[k, kk] = (float)matriz1[j].Values[ipos];
                                                ipos++;
                                            }
                                        }
                                        float _value;
                                        // Computes the standard 4x4 product, with the running
                                        // matrix on the left and the next matrix on the right, and
                                        // writes it into pmatrix.
                                        for (k = 0; k < 4; k++)
                                        {
                                            for (kk = 0; kk < 4; kk++)
                                            {                                                
                                                _value = 0f;
                                                for (i = 0; i < 4; i++)
                                                {                                                    
                                                    _value += mymatrix[k, i] * pmatrix2[i, kk];
                                                }
                                                pmatrix[k,kk] = _value;
                                            }
                                        }

                                        // Carries the product forward to the next step. Array.Copy
                                        // copies all 16 elements of the rectangular arrays in row
                                        // order, and after the last step pmatrix holds the full
                                        // product.
                                        Array.Copy(pmatrix, mymatrix,16);

                                    }                                   

                                }
                                else
                                {
                                    // With no ancestor matrices, the node's own matrix is copied
                                    // as it is, in the same row order.
                                    int ipos = 0;
                                    for (k = 0; k < 4; k++)
                                    {
                                        for (kk = 0; kk < 4; kk++)
                                        {

                                            pmatrix[k, kk] = (float)matrix.Values[ipos];
                                            ipos++;
                                        }
                                    }
                                }                               
                                
                            }
                            else
                            {
                                //********* rota up axis
                                string upx = cmodel.asset.up_axis.ToString();
                                // Z_UP needs no change, so the matrix is the identity.
                                if (upx == "Z_UP")
                                {
                                    pmatrix[0, 0] = 1;
                                    pmatrix[0, 1] = 0;
                                    pmatrix[0, 2] = 0;
                                    pmatrix[0, 3] = 0;

                                    pmatrix[1, 0] = 0;
                                    pmatrix[1, 1] = 1;
                                    pmatrix[1, 2] = 0;
                                    pmatrix[1, 3] = 0;

                                    pmatrix[2, 0] = 0;
                                    pmatrix[2, 1] = 0;
                                    pmatrix[2, 2] = 1;
                                    pmatrix[1, 3] = 0;

                                    pmatrix[3, 0] = 0;
                                    pmatrix[3, 1] = 0;
                                    pmatrix[3, 2] = 0;
                                    pmatrix[3, 3] = 1;
                                }
                                else if (upx == "Y_UP")
                                {
                                    // Y_UP swaps the Y and Z rows and negates the new Y, so the
                                    // source point (x, y, z) becomes (x, -z, y). A point 5 units
                                    // up on Y ends 5 units up on Z.
                                    pmatrix[0, 0] = 1;
                                    pmatrix[0, 1] = 0;
                                    pmatrix[0, 2] = 0;
                                    pmatrix[0, 3] = 0;

                                    pmatrix[1, 0] = 0;
                                    pmatrix[1, 1] = 0;
                                    pmatrix[1, 2] = -1;
                                    pmatrix[1, 3] = 0;

                                    pmatrix[2, 0] = 0;
                                    pmatrix[2, 1] = 1;
                                    pmatrix[2, 2] = 0;
                                    pmatrix[1, 3] = 0;

                                    pmatrix[3, 0] = 0;
                                    pmatrix[3, 1] = 0;
                                    pmatrix[3, 2] = 0;
                                    pmatrix[3, 3] = 1;
                                }
                                else if (upx == "X_UP")
                                {
                                    // X_UP maps the source point (x, y, z) to (z, -y, x), so a
                                    // point 5 units along X ends 5 units up on Z.
                                    pmatrix[0, 0] = 0;
                                    pmatrix[0, 1] = 0;
                                    pmatrix[0, 2] = 1;
                                    pmatrix[0, 3] = 0;

                                    pmatrix[1, 0] = 0;
                                    pmatrix[1, 1] = -1;
                                    pmatrix[1, 2] = 0;
                                    pmatrix[1, 3] = 0;

                                    pmatrix[2, 0] = 1;
                                    pmatrix[2, 1] = 0;
                                    pmatrix[2, 2] = 0;
                                    pmatrix[1, 3] = 0;

                                    pmatrix[3, 0] = 0;
                                    pmatrix[3, 1] = 0;
                                    pmatrix[3, 2] = 0;
                                    pmatrix[3, 3] = 1;
                                }
                            }

                            // Declared outside the primitive loop. Each triangle's color is set
                            // from Get_ColorEffect just before it is stored.
                            Vector4  pnColor = new Vector4();
                            foreach (object o in surface_mesh.Items)
                            {
                                //  TRIANGLES
                                if (o is triangles)
                                {
                                    triangles triangle = o as triangles;
                                    // Records the triangle count before this element, so the color
                                    // loop below colors only the triangles this element adds.
                                    int triStart = DAE_vertTriagles.Count;

                                    // Only the VERTEX input that points at this mesh's vertices
                                    // element is read. The other inputs of the element count only
                                    // through their offsets, which set the stride.
                                    foreach (InputLocalOffset t in triangle.input)
                                    {
                                        //  VERTEX                                       
                                        if (t.semantic == "VERTEX" &&
                                            "#" + surface_mesh.vertices.id == t.source)
                                        {
                                            // Each matching input starts a fresh index list, and
                                            // the rest of this block reads that last list.
                                            pintlistList.Add(new List<int>());

                                            List<Vector3> pVec3DList = new List<Vector3>();
                                            List<Vector3> pVecNormList = new List<Vector3>();

                                            _tempstring = triangle.p.Split(' ').ToArray();                                         

                                            // Gives the number of indices per corner: the highest
                                            // input offset plus one. With VERTEX at offset 0 and
                                            // NORMAL at offset 1 the stride is 2, so p '0 0 1 1 2
                                            // 2' yields the VERTEX indices 0, 1, 2.
                                            int vstride = triangle.input.Max(s => (int)s.offset) + 1;
                                            int vtoken = 0;
                                            for (i = 0; i < _tempstring.Length; i++)
                                            {
                                                // Empty tokens from repeated spaces are skipped and
                                                // not counted, so they do not shift the stride.
                                                if (!string.IsNullOrEmpty(_tempstring[i]))
                                                {
                                                    // vtoken counts only non-empty tokens, so vtoken %
                                                    // vstride gives the input slot of the current token.
                                                    if (vtoken % vstride == (int)t.offset)
                                                    {
                                                        pintlistList[pintlistList.Count - 1].Add(Utilities.ParseInt(_tempstring[i], 0));
                                                    }
                                                    vtoken++;
                                                }
                                            }

                                            // Every source is checked against the vertices
                                            // element's inputs. A source feeds positions, normals
                                            // or nothing, depending on which semantic references
                                            // it.
                                            foreach (source source in surface_mesh.source)
                                            {
                                                //  POSITION
                                                if (surface_mesh.vertices.input.Where(s => s.source == "#" + source.id && s.semantic == "POSITION").ToArray().Length > 0)
                                                {
                                                    float_array float_a = source.Item as float_array;
                                                    if (float_a != null)
                                                    {
                                                        EVRALIX.Common.Geometry.Polyline3D pline = new EVRALIX.Common.Geometry.Polyline3D();

                                                        // Float values are read as consecutive x, y, z
                                                        // triples. Each triple is multiplied by the first
                                                        // three rows of pmatrix, with column 3 added as
                                                        // translation, and then by unit. With the identity
                                                        // matrix, unit 0.01 and the triple (100, 200, 300),
                                                        // the stored position is (1, 2, 3).
                                                        for (i = 0; i < float_a.Values.Length; i += 3)
                                                        {
                                                            float pxx = 0f;
                                                            float pyy = 0f;
                                                            float pzz = 0f;

                                                            pxx = (float)((float_a.Values[i] * pmatrix[0, 0] + float_a.Values[i + 1] * pmatrix[0, 1] + float_a.Values[i + 2] * pmatrix[0, 2] + pmatrix[0, 3]) * unit);
                                                            pyy = (float)((float_a.Values[i] * pmatrix[1, 0] + float_a.Values[i + 1] * pmatrix[1, 1] + float_a.Values[i + 2] * pmatrix[1, 2] + pmatrix[1, 3]) * unit);
                                                            pzz = (float)((float_a.Values[i] * pmatrix[2, 0] + float_a.Values[i + 1] * pmatrix[2, 1] + float_a.Values[i + 2] * pmatrix[2, 2] + pmatrix[2, 3]) * unit);

                                                            double px = 0f;
                                                            double py = 0f;
                                                            double pz = 0f;

                                                            // px, py and pz are zero, so the stored coordinates
                                                            // are the transformed values themselves.
                                                            pline.Add(new EVRALIX.Common.Geometry.Point3D(px + pxx, py + pyy, pz + pzz));

                                                            _tempVector3 = new Vector3((float)(px + pxx), (float)(py + pyy), (float)(pz + pzz));                                                          
                                                            pVec3DList.Add(_tempVector3);

                                                            // Every transformed position is also passed to the
                                                            // caller's Bounds object.
                                                            boundValues.Check(new EVRALIX.Common.Geometry.Point3D(pxx, pyy, pzz));

                                                        }
                                                        // Indices are read three at a time, one triangle per
                                                        // group, and each index selects a transformed
                                                        // position.
                                                        for (i = 0; i < pintlistList[pintlistList.Count - 1].Count; i += 3)
                                                        {                                                          
                                                            // The bounds test uses the largest index of the
                                                            // whole list, so if any index reaches past the
                                                            // positions, none of this element's triangles is
                                                            // added. With 4 positions and the indices 0 1 2 2 3
                                                            // 4, the maximum of 4 is not below 4, and the
                                                            // element adds nothing.
                                                            if (pintlistList[pintlistList.Count - 1].Max() < pVec3DList.Count)
                                                            {
                                                                pp = new Vector3[3];
                                                                pp[0] = pVec3DList[pintlistList[pintlistList.Count - 1][i]];
                                                                pp[1] = pVec3DList[pintlistList[pintlistList.Count - 1][i + 1]];
                                                                pp[2] = pVec3DList[pintlistList[pintlistList.Count - 1][i + 2]];
                                                                DAE_vertTriagles.Add(pp);
                                                            }
                                                        }
                                                        
                                                    }
                                                }

                                                //  NORMAL
                                                if (surface_mesh.vertices.input.Where(s => s.source == "#" + source.id && s.semantic == "NORMAL").ToArray().Length > 0)
                                                {
                                                    float_array float_a = source.Item as float_array;
                                                    if (float_a != null)
                                                    {
                                                        // Normals come from a source referenced by the
                                                        // vertices element, so they use the same VERTEX
                                                        // indices as the positions.
                                                        for (i = 0; i < float_a.Values.Length; i += 3)
                                                        {
                                                            // Normals use the placement matrix built above,
                                                            // without its translation, and the unit scale. The
                                                            // direction is made unit length afterwards.
                                                            float pxx = (float)((float_a.Values[i] * pmatrix[0, 0] + float_a.Values[i + 1] * pmatrix[0, 1] + float_a.Values[i + 2] * pmatrix[0, 2]) * unit);
                                                            float pyy = (float)((float_a.Values[i] * pmatrix[1, 0] + float_a.Values[i + 1] * pmatrix[1, 1] + float_a.Values[i + 2] * pmatrix[1, 2]) * unit);
                                                            float pzz = (float)((float_a.Values[i] * pmatrix[2, 0] + float_a.Values[i + 1] * pmatrix[2, 1] + float_a.Values[i + 2] * pmatrix[2, 2]) * unit);
                                                            _tempVector3 = new Vector3(pxx, pyy, pzz);
                                                            pVecNormList.Add(_tempVector3);
                                                            boundValues.Check(new EVRALIX.Common.Geometry.Point3D(pxx, pyy, pzz));
                                                        }
                                                        for (i = 0; i < pintlistList[pintlistList.Count - 1].Count; i += 3)
                                                        {                                                           
                                                            // Applies the same whole-list check as for
                                                            // positions, this time against the normal count.
                                                            if (pintlistList[pintlistList.Count - 1].Max() < pVecNormList.Count)
                                                            {
                                                                // Normalize works in place on each array element, so
                                                                // the stored corners are unit length even after the
                                                                // matrix and the unit scale have stretched them.
                                                                pNormalVect3D = new Vector3[3];
                                                                pNormalVect3D[0] = pVecNormList[pintlistList[pintlistList.Count - 1][i]];
                                                                pNormalVect3D[0].Normalize();
                                                                pNormalVect3D[1] = pVecNormList[pintlistList[pintlistList.Count - 1][i + 1]];
                                                                pNormalVect3D[1].Normalize();
                                                                pNormalVect3D[2] = pVecNormList[pintlistList[pintlistList.Count - 1][i + 2]];
                                                                pNormalVect3D[2].Normalize();
                                                                DAE_normalTriagles.Add(pNormalVect3D);
                                                            }
                                                        }
                                                    }
                                                }

                                            }
                                        }
                                    }
                                    
                                    //  Color              
                                    for (int n = 0; n < DAE_vertTriagles.Count - triStart; n++)
                                    {
                                        // GetMatrix always supplies a list, so this branch always
                                        // runs. The color is looked up once per triangle and
                                        // stored three times, once per corner. When no bound
                                        // material's symbol matches the element's material,
                                        // Get_ColorEffect yields (0,0,0,0).
                                        if (in_matrerials != null)
                                        {
                                            pnColor = Get_ColorEffect(in_matrerials, triangle);
                                        }
                                        DAE_pteffectcolors.Add(pnColor);
                                        DAE_pteffectcolors.Add(pnColor);
                                        DAE_pteffectcolors.Add(pnColor);
                                    }

                                }

                            }
                        }
                    }

                }

            }

                        
            // Flattening turns each triangle into three consecutive entries, giving non-indexed
            // arrays in which vertices 3n to 3n+2 form triangle n.
            var verss = new Vector3[DAE_normalTriagles.Count  * 3];
            var verts = new Vector3[DAE_vertTriagles.Count  * 3];
           
            // Indices simply count 0, 1, 2, ..., because corners are not shared between triangles.
            int[] indices = new int[3 * DAE_vertTriagles.Count];


            // pv and ni hold the last slot written and start before the first slot. After the
            // loops pv is 3 * triangles - 1, or -1 when there are no triangles.
            int pv=-1, ni=-1;

            // Tracks the axis-aligned bounds of the flattened positions. The seeds are extreme
            // values, so the first point sets both corners.
            var _min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            var _max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
            

            for (i = 0; i < DAE_vertTriagles.Count; i++)
            {
                for (j = 0; j < 3; j++)
                {                 
                    pv++;
                    indices[pv] = pv;
                    Vector3 p = new Vector3(DAE_vertTriagles[i][j]);
                    verts[pv] = p;
                    if (_min.X > p.X) { _min.X = p.X; }
                    if (_min.Y > p.Y) { _min.Y = p.Y; }
                    if (_min.Z > p.Z) { _min.Z = p.Z; }
                    if (_max.X < p.X) { _max.X = p.X; }
                    if (_max.Y < p.Y) { _max.Y = p.Y; }
                    if (_max.Z < p.Z) { _max.Z = p.Z; }
                }
            }
            // Normals are flattened the same way into verss, which is sized by the normal triangle
            // count rather than the position count.
            for (i = 0; i < DAE_normalTriagles.Count; i++)
            {
                for (j = 0; j < 3; j++)
                {                 
                    ni++;                   
                    Vector3 p = new Vector3(DAE_normalTriagles[i][j]);
                    verss[ni] = p;
                }
            }
           
            //********** Colors
            var colors = DAE_pteffectcolors.ToArray();
           
            var obj3d = new Object3D(m_objects.Count+1);         
            // Colors hold three entries per triangle to match verts. Normals can be shorter when a
            // mesh has no NORMAL input.
            obj3d.Vertices = verts;
            obj3d.Indices = indices;
            obj3d.Colors = colors;
            obj3d.Normals = verss;           

            // Bounds, normalization and position are applied only when at least one triangle
            // exists; an empty object is still added, without them. isView3D selects Normalize,
            // and otherwise Normalize2D is used with the viewer.
            if (pv > 0)
            {
                obj3d.Min = _min;
                obj3d.Max = _max;
                if (isView3D)
                {
                    obj3d.Normalize();
                }
                else
                {
                    obj3d.Normalize2D(viewer);
                }
                obj3d.Position = position;
            }
            m_objects.Add(obj3d);          

        }


        /// <summary>
        /// Finds the matrix of the node that instances geometry id. It searches the visual scenes
        /// and then the node library with Find_InstanceGeo, and falls back to Find_InstanceNode2
        /// for geometry placed through instance_node. Ancestor matrices found on the way go into
        /// matrixes1 and bound materials into in_material. It returns null when no placing node
        /// yields a matrix, which makes Binding_DAE_Data use the up-axis rotation.
        /// </summary>
        public static matrix GetMatrix(string id, out List<instance_material> in_material, out List<matrix> matrixes1)
        {
            matrix New_matrix = null ;
            matrix matrix = null;
            in_material = new List<instance_material>();
            matrixes1 = new List<matrix>();
            List<node> nodelst = new List<node>();

            // get library geometries and iterate through them
            foreach (object libobj in Collada_model.Items)
            {
                // Each library entry is of one kind, so at most one of these casts succeeds.
                library_geometries library_geoms = libobj as library_geometries;
                library_visual_scenes library_visual_scene = libobj as library_visual_scenes;
                library_nodes library_node = libobj as library_nodes;                

                if (library_visual_scene != null)
                {
                    foreach (visual_scene visual_scen in library_visual_scene.visual_scene)
                    {
                        foreach (node in_node in visual_scen.node)
                        {
                            List<instance_material> in_material2 = new List<instance_material>();
                            New_matrix = Find_InstanceGeo(in_node, id, out in_material2, ref matrixes1,ref nodelst);
                            // Materials bound where the geometry is instanced are appended as each
                            // root is searched, so in_material can gather bindings from several
                            // roots before a matrix is found.
                            if (in_material2 != null && in_material2.Count > 0)
                            {
                                foreach (instance_material inm in in_material2)
                                {
                                    in_material.Add(inm);    
                                }
                            }                     

                            // The first root tree that yields a matrix ends the search, and later
                            // scenes and library nodes are not examined.
                            if (New_matrix != null)
                            {                                
                                return New_matrix;
                            }
                        }
                    }
                }

                if (library_node != null)
                {
                    foreach (node in_node in library_node.node)
                    {
                        List<instance_material> in_material2 = new List<instance_material>();
                        New_matrix = Find_InstanceGeo(in_node, id, out in_material2, ref matrixes1,ref nodelst);
                        if (in_material2 != null && in_material2.Count > 0)
                        {
                            foreach (instance_material inm in in_material2)
                            {
                                in_material.Add(inm);
                            }
                        }

                        if (New_matrix != null)
                        {
                            return New_matrix;
                        }
                    }
                }
            }

            // This second pass is reached only when neither the visual scenes nor the library
            // nodes gave a matrix. It looks for scene nodes that reach the geometry through an
            // instance_node reference. Materials found here are not copied into in_material, and
            // no ancestor matrices are collected on this path.
            foreach (object libobj in Collada_model.Items)
            {
                library_visual_scenes library_visual_scene = libobj as library_visual_scenes;               
                if (library_visual_scene != null)
                {
                    foreach (visual_scene visual_scen in library_visual_scene.visual_scene)
                    {
                        foreach (node in_node in visual_scen.node)
                        {
                            List<instance_material> in_material2 = new List<instance_material>();
                            New_matrix = Find_InstanceNode2(in_node, id, out in_material2);
                            if (New_matrix != null)
                            {
                                return New_matrix;
                            }
                        }
                    }
                }
            }          

            // Null here means no placement matrix was found anywhere.
            return New_matrix;
        }
        /// <summary>
        /// Searches one node tree for an instance of the geometry. On a hit, it returns the matched
        /// node's first Items entry as a matrix. On the way back up, each ancestor's matrix entries
        /// are added to matrixes2.
        /// </summary>
        private static matrix Find_InstanceGeo(node m_node, string id, out List<instance_material> in_materia
            , ref List<matrix> matrixes2, ref List<node> nodelst)
        {
            matrix New_matrix = null;
            matrix matrix =null;
            in_materia = new List<instance_material>();
            // Only a node that holds instance_geometry elements can match; any other node goes
            // straight to the child search below.
            if (m_node.instance_geometry!=null && m_node.instance_geometry.Length>0)
            {
                // Geometry references are URL fragments, so id 'mesh1' matches url '#mesh1'.
                List<instance_geometry> geo_list = m_node.instance_geometry.Where(s => s.url =="#"+id).ToList();
                if (geo_list.Count > 0)
                {
                    foreach (instance_geometry geom in geo_list)
                    {
                        if (geom.bind_material != null)
                        {
                            // When several instances match, the last one with a bind_material
                            // decides the material list.
                            in_materia = geom.bind_material.technique_common.ToList();
                        }       
                    }
                    
                }
                if (m_node.Items != null)
                {
                    // Only the first Items entry is examined. On a match it is returned cast to
                    // matrix, which is null when that entry is another transform kind, and the
                    // caller then keeps looking.
                    foreach (object o1 in m_node.Items)
                    {
                        matrix = o1 as matrix;
                        if (geo_list.Count > 0)
                        {                            
                            matrix = o1 as matrix;
                            nodelst.Add(m_node);
                            return matrix;
                        }
                    }
                }
                else if (geo_list.Count > 0)
                {
                    foreach (object libobj in Collada_model.Items)
                    {
                        library_nodes library_node = libobj as library_nodes;
                        if (library_node != null)
                        {                           

                            foreach (node in_node in library_node.node)
                            {                                
                                New_matrix = Find_InstanceNode(in_node, m_node.id, ref matrixes2);
                                if (New_matrix != null)
                                {
                                    return New_matrix;
                                }
                            }
                        }
                    }
                }
            }
           
            // Children are searched depth first in document order, and the first child subtree
            // that yields a matrix wins.
            if (m_node.node1 != null && m_node.node1.Length>0)
            {                
                foreach (node in_node in m_node.node1)
                {
                    // Passing in_materia through means each child call replaces it. On a hit, it
                    // holds the materials found in the matching subtree.
                    New_matrix= Find_InstanceGeo(in_node, id, out in_materia, ref matrixes2,ref nodelst);
                    if (New_matrix!=null)
                    {
                        if (m_node.Items != null)
                        {
                            foreach (object o1 in m_node.Items.OfType<matrix>())
                            {
                                matrix = o1 as matrix;
                                // Only matrix entries are taken, so other transforms add nothing
                                // to the list.
                                matrixes2.Add(matrix);                         
                            }
                        }
                        // Ancestor matrices are appended on the way back up, so matrixes2 ends up
                        // nearest ancestor first, which is the order the binding code reverses.
                        nodelst.Add(m_node);
                        return New_matrix;
                    }
                }              
            }
            return New_matrix ;
        }
        /// <summary>
        /// Searches a node tree for the node that references node id through instance_node, and
        /// returns that node's first Items entry as a matrix. On the way back up it appends each
        /// ancestor's matrix entries to matrixes2, as Find_InstanceGeo does. It returns null when
        /// no node in the tree references the id.
        /// </summary>
        private static matrix Find_InstanceNode(node m_node, string id, ref List<matrix> matrixes2)
        {
            matrix New_matrix = null;
            matrix matrix = null;

            if (m_node.instance_node != null && m_node.instance_node.Length > 0)
            {
                // A null Items is treated as empty. The first entry decides: if any instance_node
                // URL equals '#' + id, that entry is returned cast to matrix.
                foreach (object o1 in m_node.Items ?? new object[0])
                {                    
                    New_matrix = o1 as matrix;
                    
                    List<InstanceWithExtra> geo_list = m_node.instance_node.Where(s => s.url == "#" + id).ToList();
                    if (geo_list.Count > 0)
                    {                       
                        New_matrix = o1 as matrix;
                        return New_matrix;
                    }
                }
            }

            if (m_node.node1 != null && m_node.node1.Length > 0)
            {
                foreach (node in_node in m_node.node1)
                {
                    New_matrix = Find_InstanceNode(in_node, id, ref matrixes2);
                    if (New_matrix != null)
                    {
                        if (m_node.Items != null)
                        {
                            foreach (object o1 in m_node.Items.OfType<matrix>())
                            {
                                matrix = o1 as matrix;
                                matrixes2.Add(matrix);                         
                            }
                        }
                        return New_matrix;
                    }
                }
            }
            return New_matrix;
        }
        /// <summary>
        /// Handles geometry reached through a library node. For a scene node whose instance_node
        /// points at a library node that instances geometry id, it returns the scene node's own
        /// matrix and fills in_materia from the matching bind_material. Otherwise its children are
        /// searched depth first, and the first non-null matrix from them is returned.
        /// </summary>
        private static matrix Find_InstanceNode2(node m_node, string id, out List<instance_material> in_materia)
        {
            in_materia = new List<instance_material>();
            matrix New_matrix = null;

            if (m_node.instance_node != null && m_node.instance_node.Length > 0)
            {
                List<InstanceWithExtra> geo_list = m_node.instance_node.ToList();
                // The loop leaves the last Items entry, cast to matrix, in New_matrix. It is null
                // when there are no items or the last item is another transform kind.
                foreach (object o1 in m_node.Items ?? new object[0])
                {
                    New_matrix = o1 as matrix;                    
                }

                // Each instance_node URL is matched against the ids of the library nodes, and that
                // library node's instance_geometry URLs are then matched against '#' + id.
                foreach (InstanceWithExtra at in geo_list)
                {
                    foreach (object libobj in Collada_model.Items)
                    {
                        library_nodes library_node = libobj as library_nodes;
                        if (library_node != null)
                        {
                            foreach (node in_node in library_node.node)
                            {
                                if (at.url == "#" + in_node.id)
                                {
                                    // A library node without instance_geometry is treated as
                                    // having none, so it cannot match.
                                    List<instance_geometry> geo_list2 = (in_node.instance_geometry ?? new instance_geometry[0]).Where(s => s.url == "#" + id).ToList();
                                    if (geo_list2.Count > 0)
                                    {                                        

                                        foreach (instance_geometry geom in geo_list2)
                                        {
                                            if (geom.bind_material != null)
                                            {
                                                in_materia = geom.bind_material.technique_common.ToList();
                                            }       
                                        }

                                        // The search returns at the first match.
                                        return New_matrix;
                                    }
                                }
                            }
                        }
                    }
                }
                
            }

            if (m_node.node1 != null && m_node.node1.Length > 0)
            {
                foreach (node in_node in m_node.node1)
                {
                    // Each child call replaces in_materia with its own result.
                    New_matrix = Find_InstanceNode2(in_node, id, out in_materia);
                    if (New_matrix != null)
                    {
                        return New_matrix;
                    }
                }
            }



            return New_matrix;
        }
        /// <summary>
        /// Resolves a list of bound materials to an effect reference. It walks library_materials in
        /// document order and returns the instance_effect of the first material that any entry
        /// targets with '#' + id, so library order, not list order, decides between several
        /// matches. It returns null for a null or empty list, or when no material matches.
        /// </summary>
        public static instance_effect Get_Instance_Effect(List<instance_material> ins_material)
        {
            Vector4 pcolor = new Vector4();
            effect[] effect = null;
            instance_effect _eft = null;
            if (ins_material != null && ins_material.Count > 0)
            {
                foreach (object libobj in Collada_model.Items)
                {
                    library_materials library_mater = libobj as library_materials;
                    if (library_mater != null)
                    {
                        foreach (material m in library_mater.material)
                        {
                            instance_material[] m1 = ins_material.Where(s => s.target == "#" + m.id).ToArray();
                            if (m1.Length > 0)
                            {
                                _eft = m.instance_effect;
                                return _eft;
                            }
                        }
                    }
                }
            }

            return _eft;
        }
        /// <summary>
        /// Single-material form of the lookup above. It returns the instance_effect of the material
        /// whose id the entry targets, or null when the entry is null or matches no material.
        /// </summary>
        public static instance_effect Get_Instance_Effect(instance_material ins_material)
        {
            Vector4 pcolor = new Vector4();
            effect[] effect = null;
            instance_effect _eft = null;
            if (ins_material != null)
            {
                foreach (object libobj in Collada_model.Items)
                {
                    library_materials library_mater = libobj as library_materials;
                    if (library_mater != null)
                    {
                        foreach (material m in library_mater.material)
                        {
                            if (ins_material.target == "#" + m.id)
                            {
                                _eft = m.instance_effect;
                                return _eft;
                            }
                        }
                    }
                }
            }

            return _eft;
        }
        /// <summary>
        /// Returns the color of the first material in ins_material that the library resolves, read
        /// through its effect. Each library_effects entry is searched in turn until one holds the
        /// effect. The color is (0,0,0,0) when no material resolves or no library holds the effect.
        /// </summary>
        public static Vector4 Get_ColorEffect(List<instance_material> ins_material)
        {
            Vector4 pcolor = new Vector4();
            effect[] effect =null;

            foreach (object libobj in Collada_model.Items)
            {
                library_effects library_geoms = libobj as library_effects;
                if (library_geoms != null)
                {                    
                    instance_effect _eft = Get_Instance_Effect(ins_material);
                    if (_eft == null)
                    {
                        return pcolor;
                    }
                    // Effect references are URL fragments, so url '#red-fx' matches the effect
                    // with id 'red-fx'.
                    effect = library_geoms.effect.Where(s => "#"+s.id == _eft.url).ToArray();
                    if (effect.Length>0)
                    {
                        // Only the first non-null profile is read before returning. A Lambert
                        // technique gives its diffuse color and a Constant technique its
                        // transparent color, both as RGBA from Values[0] to Values[3]. Other
                        // techniques, or a texture in place of a color, leave (0,0,0,0).
                        foreach (effectFx_profile_abstractProfile_COMMON eff in effect[0].Items)
                        {
                            effectFx_profile_abstractProfile_COMMON eff1 = eff;
                            if (eff1 != null)
                            {
                                effectFx_profile_abstractProfile_COMMONTechniqueLambert eff2 = eff1.technique.Item as effectFx_profile_abstractProfile_COMMONTechniqueLambert;
                                if (eff2 != null)
                                {
                                    common_color_or_texture_typeColor eff3 = eff2.diffuse.Item as common_color_or_texture_typeColor;
                                    if (eff3 != null)
                                    {
                                        pcolor = new Vector4((float)eff3.Values[0], (float)eff3.Values[1], (float)eff3.Values[2], (float)eff3.Values[3]);
                                    }
                                }
                                effectFx_profile_abstractProfile_COMMONTechniqueConstant eff4 = eff1.technique.Item as effectFx_profile_abstractProfile_COMMONTechniqueConstant;
                                if (eff4 != null)
                                {
                                    common_color_or_texture_typeColor eff5 = eff4.transparent.Item as common_color_or_texture_typeColor;
                                    if (eff5 != null)
                                    {
                                        pcolor = new Vector4((float)eff5.Values[0], (float)eff5.Values[1], (float)eff5.Values[2], (float)eff5.Values[3]);
                                    }
                                }
                                return pcolor;
                            }
                        }
                    }
                }
            }
           
            return pcolor;
        }
        /// <summary>
        /// Uses the same color extraction as Get_ColorEffect, but starts from an instance_effect
        /// the caller already has. A null argument, or an effect that no library_effects holds,
        /// gives (0,0,0,0).
        /// </summary>
        public static Vector4 Get_Color(instance_effect inseffect)
        {
            Vector4 pcolor = new Vector4();
            effect[] effect = null;
            if (inseffect != null)
            {
                foreach (object libobj in Collada_model.Items)
                {
                    library_effects library_geoms = libobj as library_effects;
                    if (library_geoms != null)
                    {                       
                        effect = library_geoms.effect.Where(s => "#" + s.id == inseffect.url).ToArray();
                        if (effect.Length > 0)
                        {
                            foreach (effectFx_profile_abstractProfile_COMMON eff in effect[0].Items)
                            {
                                effectFx_profile_abstractProfile_COMMON eff1 = eff;
                                if (eff1 != null)
                                {
                                    effectFx_profile_abstractProfile_COMMONTechniqueLambert eff2 = eff1.technique.Item as effectFx_profile_abstractProfile_COMMONTechniqueLambert;
                                    if (eff2 != null)
                                    {
                                        common_color_or_texture_typeColor eff3 = eff2.diffuse.Item as common_color_or_texture_typeColor;
                                        if (eff3 != null)
                                        {
                                            pcolor = new Vector4((float)eff3.Values[0], (float)eff3.Values[1], (float)eff3.Values[2], (float)eff3.Values[3]);
                                        }
                                    }
                                    effectFx_profile_abstractProfile_COMMONTechniqueConstant eff4 = eff1.technique.Item as effectFx_profile_abstractProfile_COMMONTechniqueConstant;
                                    if (eff4 != null)
                                    {
                                        common_color_or_texture_typeColor eff5 = eff4.transparent.Item as common_color_or_texture_typeColor;
                                        if (eff5 != null)
                                        {
                                            pcolor = new Vector4((float)eff5.Values[0], (float)eff5.Values[1], (float)eff5.Values[2], (float)eff5.Values[3]);
                                        }
                                    }
                                    return pcolor;
                                }
                            }
                        }
                    }
                }
            }

            return pcolor;
        }
        /// <summary>
        /// Picks the color for one triangles element: the first bound material whose symbol equals
        /// the element's material attribute is resolved to its effect and color. No matching
        /// symbol, or a material missing from the library, gives (0,0,0,0), which Binding_DAE_Data
        /// then stores as the triangle color.
        /// </summary>
        public static Vector4 Get_ColorEffect(List<instance_material> ins_material, triangles triangles)
        {
            Vector4 pcolor = new Vector4();
            effect[] effect = null;

                    foreach (instance_material im in ins_material)
                    {
                       
                        // Symbols tie the element to a binding: material 'm1' on a triangles
                        // element matches an instance_material with symbol 'm1', whose target
                        // names the library material.
                        if (im.symbol == triangles.material)
                        {                            
                            instance_effect _eft = Get_Instance_Effect(im);
                            if (_eft == null)
                            {
                                return pcolor;
                            }
                            return Get_Color(_eft);
                        }
                        
                    }

            return pcolor;
        }
    }
}
