/*
 * Reads the binary velocity output file, EE_VEL.OUT or VELVECH.OUT in the model's #output folder,
 * and turns its per-cell, per-layer components into velocities on the model grid. Open picks the
 * file. When asked to scan, it branches on the file version to one ScanData method. That method
 * reads the header, loads the four face-coefficient arrays through ReadRSSBC and sets the header,
 * block, field and layer sizes that every later seek uses, so a scan has to run before data reads
 * match the file. The read methods pull one time step of raw components. RotateDomainVelocities or
 * RotateCellVelocity then averages each cell with its east and north neighbours using those
 * coefficients and turns the pair with the cell's CUE, CVE, CUN and CVN factors. The domain-wide
 * result is kept in m_Vel, which the ReadField methods hand back directly when the time index
 * matches m_TimeIdx.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC
{
    /// <remarks>
    /// The velocities in EE_VEL are computed on a rotated grid
    /// </remarks>
    public class OutputVel : Output
    {
        #region Variable declaration

        /// <summary>
        /// Rotation coefficient based in East Rotated Cell
        /// </summary>
        public float[] RSSBCE;

        /// <summary>
        /// Rotation coefficient based in West Rotated Cell
        /// </summary>
        public float[] RSSBCW;

        /// <summary>
        /// Rotation coefficient based in South Rotated Cell
        /// </summary>
        public float[] RSSBCS;

        /// <summary>
        /// Rotation coefficient based in North Rotated Cell
        /// </summary>
        public float[] RSSBCN;

        /// <summary>
        /// Array that buffers velocity vector: Vel[idxComp][cellId][LayerId]
        /// </summary>
        protected float[][][] m_Vel;
        #endregion

        #region Constructor \ Destructor

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="model">model reference</param>
        /// <param name="fileName">fullname of file</param>
        public OutputVel(Model model, string fileName = "") : base(model, fileName)
        {
            // Default layout values; a successful scan in Open replaces the header, field and
            // block sizes with the values for the file's version.
            m_verMax = 8400;
            m_model = model;
            m_HeaderSize = 20;
            m_FieldOffset = 12;
            m_TimeOffset = 4;
            // Without an explicit name the reader targets EE_VEL.OUT under the work path's #output
            // folder; Open may still fall back to VELVECH.OUT.
            if (string.IsNullOrEmpty(fileName))
            {
                m_FileName = Path.Combine(model.WorkPath, "#output\\EE_VEL.OUT");
            }
            ComputedSGZ = true;
        }


        /// <summary>
        /// opens a file and scan grid parameters
        /// </summary>
        /// <param name="fileName">full pathname of the file</param>
        public override void Open(string fileName, bool isScan = false)
        {
            // When the stored name is not on disk, it switches to VELVECH.OUT in the same folder,
            // and that becomes the file to open unless the caller's fileName exists.
            if (!File.Exists(m_FileName))
            {
                m_FileName = Path.Combine(m_model.WorkPath, "#output\\VELVECH.OUT");
                if (!File.Exists(fileName)) fileName = m_FileName;
            }
            // If neither the caller's file nor the fallback exists, the method returns without
            // opening or scanning anything.
            if (!File.Exists(fileName))
            {
                return;
            }
            
            base.Open(fileName, false);
            // Scanning runs only when requested and only once per reader; an open without isScan
            // keeps the layout from an earlier scan or from the constructor.
            if (!m_IsOpened || !isScan || m_IsScanned)
            {
                return;
            }
            // Each ScanData method registers its parameters again, so the table is emptied first
            // to keep no entries from a previous layout.
            this.m_items.Clear();
            // Versions are tested from newest down, so a file goes to the scanner of the highest
            // threshold it reaches; for example, 8350 passes 8300 but not 8400.
            if (m_ver >= 8400)
            {
                m_IsScanned = ScanData8400();
            }
            else if (m_ver >= 8300)
            {
                // A version 8300 file is scanned with the 7300 layout when the grid's IGRIDV is
                // zero.
                m_IsScanned = (this.m_model.Grid.IGRIDV > 0) ? ScanData8300() : ScanData7300();
            }
            else if (m_ver >= 7300)
            {
                m_IsScanned = ScanData7300();
            }
            else if (m_ver >= 7202)
            {
                m_IsScanned = ScanData7202();
            }
            else if (m_ver >= 103)
            {
                m_IsScanned = ScanData1030();
            }
            else if (m_ver >= 102)
            {
                m_IsScanned = ScanData1020();
            }
            else
            {
                m_IsScanned = ScanData0000();
            }

            ForceSGZ = false;
            // Below version 8400 the block size set by the scan is replaced by Get_BlockSzize,
            // which counts only each cell's active layers when IsSGZ reports true.
            if (m_ver < 8400)
            {
                m_BlockSize = Get_BlockSzize();
            }

            // The name actually opened becomes the stored name.
            m_FileName = fileName;
            // A layer count that differs from the model grid's KC would make every offset wrong,
            // so the file is closed and marked unscanned; ReadData repeats this check.
            if (m_model != null && m_KC != m_model.Grid.KC)
            {
                Console.WriteLine("Warning: Invalid EE_VEL file: KC does not match!");
                base.Close();
                m_IsScanned = false;
            }
        }
        #endregion

        #region binary format
        //m_HeaderSize = Header is: QVEL, QVELV, TOXVLON(TOLERANCE, directions), VELO(velocities)
        //m_BlockSize  = Block is: TIME, U,V,W
        //m_FieldOffset = Ofsset of the data blocks


        /// <summary>
        /// Scans the database to get model info and to tabulate the parameters in the file
        /// </summary>
        /// <remarks>
        /// ***    IF(ISTRAN(6).EQ.0) THEN
        /// UTMP(:,:)   = 0.0
        /// VTMP(:,:)   = 0.0
        /// WMFD(:,:,1) = 0.0
        /// IF( ISGWIT.GT.0 .AND. IGRNDFLOW.EQ.1 ) THEN
        /// DO L=2,LA
        /// WMFD(L,1,1) = WFLUX(L)
        /// ENDDO
        /// ENDIF
        /// DO K=1,KC
        /// DO L=2,LA
        /// UTMP(L,K) = 0.5*(QQ(L,K,1)+QQ(L+1,K,1))
        /// VTMP(L,K) = 0.5*(QQ(L,K,2)+QQ(L+NCDX,K,2))
        /// END DO
        /// END DO
        /// 
        /// DO NT=1,NLTEL
        /// L1=LTEL(1,NT)
        /// L2=LTEL(2,NT)
        /// WMFD(L1,1,1) = -WTEL(NT)
        /// WMFD(L2,1,1) =  WTEL(NT)
        /// ENDDO
        /// 
        /// DO R=1,ICELLTEL
        /// DO LT=1,NLTEL
        /// LW=LTEL(1,LT)
        /// LE=LTEL(2,LT)
        /// K1=MAX(LBOT(LW),LBOT(LE))
        /// DO K=K1,KC
        /// UTMP(LW,K) = UTMP(LW,K)-WTEL(LT)*UVTEL(LT,R)
        /// UTMP(LE,K) = UTMP(LE,K)+WTEL(LT)*UVTEL(LT,R)
        /// ENDDO
        /// ENDDO
        /// ENDDO
        /// 
        /// DO K=1,KC
        /// DO L=2,LA
        /// U(L,K) = UTMP(L,K)*CUE(L)+VTMP(L,K)*CVE(L)
        /// V(L,K) = UTMP(L,K)*CUN(L)+VTMP(L,K)*CVN(L)
        /// END DO
        /// END DO
        /// ***     ENDIF
        /// 
        /// 
        /// OPEN(UGOUT,FILE='EE_VEL.OUT',FORM='BINARY')
        /// WRITE(UGOUT) QVEL*TIME+TBEGIN
        /// WRITE(UGOUT) (((U(L,K),L=1,LC),K=1,KC),V(2,1))
        /// CLOSE(UGOUT)
        /// ELSE
        /// OPEN(UGOUT,FILE='EE_VEL.OUT',FORM='BINARY',STATUS='UNKNOWN',ACCESS='DIRECT',RECL=4*(LA*KC*3+3))
        /// WRITE(9,'(''NTIV ...'',2I8)')NTIV,5
        /// ACCEPT CHARCAT,0
        /// ENDIF
        /// 
        /// COME2:IF(ISVEGL2.GT.0 .AND. NHV.GT.0) THEN
        /// DO K=1,KC
        /// DO L=2,LA
        /// VERVDZ=VEGVERVELH(L,K)*DZC(L,K)
        /// IF(NHV.GT.1) THEN
        /// DO NV=2,NHV
        /// IF(VEGZHV(L,NV-1).GT.ZZ(L,K)) THEN
        /// VERVDZ=VERVDZ+VEGVERVEL(L,NV)*DZC(L,K)
        /// ELSEIF(VEGZHV(L,NV-1).GT.ZZ(L,K-1)) THEN
        /// LL=MAX(LBOT(L),K-1)
        /// VERVDZ=VERVDZ+VEGVERVEL(L,NV)*(ZZ(L,K)-VEGZHV(L,NV-1))
        /// ENDIF
        /// ENDDO
        /// ENDIF
        /// WVPP(L,K,3)=WVPP(L,K,3)+VERVDZ*DELT
        /// ENDDO
        /// ENDDO
        /// ENDIF COME2
        /// 
        /// L=NCTIME
        /// LUVR=NCTICS
        /// 
        /// OPEN(UNTVR,FILE='EE_VEL.OUT',FORM='BINARY',ACCESS='DIRECT',RECL=4*(LA*KC*3+3))
        /// WRITE  (UNTVR,REC=L) QVEL*TIME+TBEGIN,((U(l,k),k=1,kc),l=1,lc),((V(l,k),k=1,kc),l=1,lc),((WVPP(l,k,3),k=1,kc),l=1,lc)
        /// CLOSE(UNTVR)
        /// </remarks>
        public bool ScanData8400()
        {
            // Version 8400 files carry their own header and block sizes, plus m_Cell3D, the count
            // of stored cell-layers, so these sizes are not derived from LC.
            m_HeaderSize = m_Reader.ReadInt32();
            m_BlockSize = m_Reader.ReadInt32();
            m_IGRIDV = m_Reader.ReadInt32();
            
            m_Cell3D = m_Reader.ReadInt32();

            m_IC = m_Reader.ReadInt32();
            m_JC = m_Reader.ReadInt32();
            m_KC = m_Reader.ReadInt32();
            m_LC = m_Reader.ReadInt32();
            // The four coefficient arrays follow the grid counts; ReadRSSBC leaves the reader just
            // past them.
            ReadRSSBC();

            // In this layout time is read as a double, and data start 16 bytes into each block.
            m_TimeIsDouble = true;
            m_TimeOffset = 4;
            m_FieldOffset = 16;

            int offs = 0;
            // Components are stored one after another, each m_Cell3D floats long, so VelVec spans
            // 3 * m_Cell3D. VelX, VelY and VelZ take consecutive offsets returned by AddParam, and
            // VelVec's result is not fed forward, so VelX also starts at 0.
            AddParam(Parameters.VelVec, 3, m_KC, 1, 0, typeof(float), 3 * m_Cell3D, offs);
            offs = AddParam(Parameters.VelX, 1, m_KC, 3, 0, typeof(float), m_Cell3D, offs);
            offs = AddParam(Parameters.VelY, 1, m_KC, 3, 1, typeof(float), m_Cell3D, offs);
            offs = AddParam(Parameters.VelZ, 1, m_KC, 3, 2, typeof(float), m_Cell3D, offs);

            // m_CellSize is zero because cells hold different numbers of layers here;
            // ReadField_8_4_0 finds cells through packed running offsets instead.
            m_LayerSize = 12;
            m_CellSize = 0;
            // For example, a 6016-byte block with a 16-byte lead gives a 6000-byte field.
            m_FieldSize = m_BlockSize - m_FieldOffset;

            return true;
        }

        /// <summary>
        /// Computes the bytes in one time-step record for files below version 8400. It is a 12-byte
        /// lead plus 4 bytes per float for each stored component of each layer, with 4 more bytes
        /// from version 7300 on. With IsSGZ true, only layers KL..KC of each cell count. Example,
        /// version 7300, KC = 5, LC = 100, not SGZ: 12 + 4*3*5*100 + 4 = 6016 bytes, which equals
        /// m_FieldSize + m_FieldOffset from ScanData7300.
        /// </summary>
        public long Get_BlockSzize()
        {
            long tsSize = 0;
            tsSize = 4 + 8;
            // Versions above 101 store three components per layer, older ones two.
            if (m_ver > 101)
            {
                if (IsSGZ(ForceSGZ))
                {
                    for (int i = 0; i < m_LC; i++)
                    {
                        // For example, a cell with KL = 3 and KC = 5 adds 3 active layers, which
                        // is 36 bytes.
                        tsSize = tsSize + 4 * 3 * (KC - m_model.Grid.Cells[i].KL + 1);
                    }
                }
                else
                {
                    tsSize = tsSize + 4 * 3 * KC * m_LC;
                }
            }
            else
            {
                if (IsSGZ(ForceSGZ))
                {
                    for (int i = 0; i < m_LC; i++)
                    {
                        tsSize = tsSize + 4 * 2 * (KC - m_model.Grid.Cells[i].KL + 1);
                    }
                }
                else
                {
                    tsSize = tsSize + 4 * 2 * KC * m_LC;
                }
            }

            if (m_ver >= 7300)
            {
                tsSize = tsSize + 4;
            }
            return tsSize;
        }

        /// <remarks>
        /// IF(ISTRAN(6).EQ.0) THEN
        /// OPEN(UGOUT,FILE='EE_VEL.OUT' ,FORM='BINARY')
        /// WRITE(UGOUT)LA,KC,LC,NFLTWQ ! 8301
        /// WRITE(UGOUT)(RSSBCE(L) ,L=1,LC),(RSSBCW(L) ,L=1,LC),(RSSBCS(L) ,L=1,LC),
        /// &                           (RSSBCN(L) ,L=1,LC)
        /// ELSE
        /// OPEN(UGOUT,FILE='EE_VEL.OUT' ,FORM='BINARY',STATUS='UNKNOWN',ACCESS='DIRECT',RECL=4*(LA*KC*3+3))
        /// ENDIF
        /// 
        /// COMPUTE:
        /// L=INCTIME
        /// LUVR=NCTICS
        /// 
        /// IF(ISTRAN(6).EQ.0) THEN
        /// WRITE(UGOUT) QVEL*TIME + TBEGIN,((U(L,K),L=1,LC),K=1,KC),((V(L,K),L=1,LC),K=1,KC),((WVPP(L,K,3),L=1,LC),K=1,KC)
        /// ELSE
        /// WRITE(UGOUT,REC=L) QVEL*TIME + TBEGIN,((U(L,K),L=1,LC),K=1,KC),((V(L,K),L=1,LC),K=1,KC),((WVPP(L,K,3),L=1,LC),K=1,KC)
        /// ENDIF    
        /// 
        /// </remarks>
        public bool ScanData8300()
        {
            // Reads the header size stored in the file, then the grid counts and coefficient
            // arrays; unlike 8400, the block size is derived below.
            long fHeaderSize = m_Reader.ReadInt32();
            m_IC = m_Reader.ReadInt32();
            m_JC = m_Reader.ReadInt32();
            m_KC = m_Reader.ReadInt32();
            m_LC = m_Reader.ReadInt32();
            ReadRSSBC();
            var TotalCells3d = TotalCells3D(LC);

            int offs = 0;
            // U, V and W are interleaved per layer here, so each vector-style parameter spans 3 *
            // KC floats per cell, and VelX, VelY and VelZ sit at byte offsets 0, 4 and 8 inside a
            // 12-byte layer.
            AddParam(Parameters.VelVec, 3, m_KC, 1, 0, typeof(float), 3 * m_KC);
            AddParam(Parameters.VelMag, 3, m_KC, 1, 0, typeof(float), 3 * m_KC);
            AddParam(Parameters.VelMagXYZ, 3, m_KC, 1, 0, typeof(float), 3 * m_KC);
            AddParam(Parameters.VelX, 1, m_KC, 3, 0, typeof(float), m_KC);
            AddParam(Parameters.VelY, 1, m_KC, 3, 1, typeof(float), m_KC, 4);
            AddParam(Parameters.VelZ, 1, m_KC, 3, 2, typeof(float), m_KC, 8);
            m_TimeIsDouble = true;
            m_HeaderSize = fHeaderSize;
            m_TimeOffset = 4;
            m_FieldOffset = 16;
            m_LayerSize = 12;
            // Each cell is sized for KC layers; for example, KC = 5 gives 60 bytes per cell, and
            // LC = 100 then gives a 6000-byte field and a 6016-byte block.
            m_CellSize = m_KC * m_LayerSize;
            m_FieldSize = m_LC * m_CellSize;
            // Open replaces this block size with Get_BlockSzize after the scan returns.
            m_BlockSize = m_FieldSize + m_FieldOffset;
            return true;
        }

        /// <remarks>
        /// IF(ISTRAN(6).EQ.0) THEN
        /// OPEN(UGOUT,FILE='EE_VEL.OUT' ,FORM='BINARY')
        /// WRITE(UGOUT)LA,KC,LC,NFLTWQ ! 8200
        /// WRITE(UGOUT)(RSSBCE(L) ,L=1,LC),(RSSBCW(L) ,L=1,LC),(RSSBCS(L) ,L=1,LC),
        /// &                           (RSSBCN(L) ,L=1,LC)
        /// ELSE
        /// OPEN(UGOUT,FILE='EE_VEL.OUT' ,FORM='BINARY',STATUS='UNKNOWN',ACCESS='DIRECT',RECL=4*(LA*KC*3+3))
        /// ENDIF
        /// 
        /// !  COMPUTE:
        /// L=INCTIME
        /// LUVR=NCTICS
        /// IF(ISTRAN(6).EQ.0) THEN
        ///   WRITE(UGOUT) QVEL*TIME + TBEGIN,((U(L,K),L=1,LC),K=1,KC),((V(L,K),L=1,LC),K=1,KC),((WVPP(L,K,3),L=1,LC),K=1,KC)
        /// ELSE
        ///   WRITE(UGOUT,REC=L) QVEL*TIME + TBEGIN,((U(L,K),L=1,LC),K=1,KC),((V(L,K),L=1,LC),K=1,KC),((WVPP(L,K,3),L=1,LC),K=1,KC)
        /// ENDIF    
        /// </remarks>
        public bool ScanData7300()
        {
            long fHeaderSize = m_Reader.ReadInt32();
            m_IC = m_Reader.ReadInt32();
            m_JC = m_Reader.ReadInt32();
            m_KC = m_Reader.ReadInt32();
            m_LC = m_Reader.ReadInt32();
            ReadRSSBC();

            AddParam(Parameters.VelVec, 3, m_KC, 1, 0, typeof(float), 3 * m_KC);
            AddParam(Parameters.VelX, 1, m_KC, 3, 0, typeof(float), m_KC);
            AddParam(Parameters.VelY, 1, m_KC, 3, 1, typeof(float), m_KC, 4);
            AddParam(Parameters.VelZ, 1, m_KC, 3, 2, typeof(float), m_KC, 8);
            m_LayerSize = 12;
            m_CellSize = m_KC * m_LayerSize;
            // The (LC + 3) * 16 term is the four coefficient arrays read by ReadRSSBC, each LC + 3
            // floats of 4 bytes; for example, LC = 100 gives 24 + 1648 = 1672 bytes.
            m_HeaderSize = 24 + ((int)m_LC + 3) * 4 * 4;
            // Same per-layer interleaving as 8300, with a 16-byte block lead and time read as a
            // double.
            m_FieldOffset = 16;
            m_TimeOffset = 4;
            m_TimeIsDouble = true;
            m_FieldSize = m_LC * m_CellSize;
            m_BlockSize = m_FieldSize + m_FieldOffset;
            return true;
        }

        /// <remarks>
        /// IF(ISTRAN(6).EQ.0) THEN
        /// OPEN(UGOUT,FILE='EE_VEL.OUT' ,FORM='BINARY')
        /// WRITE(UGOUT)LA,KC,LC,NFLTWQ 7202
        /// WRITE(UGOUT)(RSSBCE(L) ,L=1,LC),(RSSBCW(L) ,L=1,LC),(RSSBCS(L) ,L=1,LC),
        /// &                           (RSSBCN(L) ,L=1,LC)
        /// ELSE
        /// RECSZ = DFLOAT(4*(LA*KC*3+2))      ! 7202.06
        /// !      IF(ISNEXSINT.GT.0) THEN
        /// !        IF(ISNEXSTB.EQ.0) THEN
        /// !         RECSZ = DFLOAT(4*((LA+1)*KC*3+2))      ! 7202.06
        /// !        END IF
        /// !      END IF
        /// 
        ///      OPEN(UGOUT,FILE='EE_VEL.OUT' ,FORM='BINARY',STATUS='UNKNOWN',ACCESS='DIRECT',RECL=RECSZ)
        /// ENDIF
        /// 
        ///  COMPUTE:
        /// L=INCTIME
        /// LUVR=NCTICS
        /// 
        /// IF(ISTRAN(6).EQ.0) THEN
        ///   WRITE(UGOUT) QVEL*TIME + TBEGIN,((U(L,K),L=1,LC),K=1,KC),((V(L,K),L=1,LC),K=1,KC),((WVPP(L,K,3),L=1,LC),K=1,KC)
        /// ELSE
        ///   WRITE(UGOUT,REC=L) QVEL*TIME + TBEGIN,((U(L,K),L=1,LC),K=1,KC),((V(L,K),L=1,LC),K=1,KC),((WVPP(L,K,3),L=1,LC),K=1,KC)
        /// ENDIF   
        /// </remarks>
        public bool ScanData7202()
        {
            // The header matches 7300; only the 12-byte block lead and the time read as a float
            // differ.
            long fHeaderSize = m_Reader.ReadInt32();
            m_IC = m_Reader.ReadInt32();
            m_JC = m_Reader.ReadInt32();
            m_KC = m_Reader.ReadInt32();
            m_LC = m_Reader.ReadInt32();
            ReadRSSBC();

            AddParam(Parameters.VelVec, 3, m_KC, 1, 0, typeof(float), 3 * m_KC);
            AddParam(Parameters.VelX, 1, m_KC, 3, 0, typeof(float), m_KC);
            AddParam(Parameters.VelY, 1, m_KC, 3, 1, typeof(float), m_KC, 4);
            AddParam(Parameters.VelZ, 1, m_KC, 3, 2, typeof(float), m_KC, 8);
            m_LayerSize = 12;
            m_CellSize = m_KC * m_LayerSize;
            m_HeaderSize = 24 + ((int)m_LC + 3) * 4 * 4;
            m_FieldOffset = 12;
            m_TimeOffset = 4;
            m_TimeIsDouble = false;
            m_FieldSize = m_LC * m_CellSize;
            m_BlockSize = m_FieldSize + m_FieldOffset;
            return true;
        }

        /// <remarks>
        /// IF(ISTRAN(6).EQ.0) THEN
        ///   OPEN(UGOUT,FILE='EE_VEL.OUT'         ,FORM='BINARY')
        ///   WRITE(UGOUT)LA,KC,LC,NFLTWQ
        ///   WRITE(UGOUT)(RSSBCE(L) ,L=1,LC),(RSSBCW(L) ,L=1,LC),(RSSBCS(L) ,L=1,LC),
        //    &                           (RSSBCN(L) ,L=1,LC)
        /// ELSE
        ///   OPEN(UGOUT,FILE='EE_VEL.OUT',FORM='BINARY',STATUS='UNKNOWN',ACCESS='DIRECT',RECL=4*(LA*KC*3+2))
        /// ENDIF
        ///!--COMPUTE:----------------------------------------------------------EE_VEL.OUT
        /// L=INCTIME
        /// LUVR=NCTICS
        /// 
        /// IF(ISTRAN(6).EQ.0) THEN
        ///   WRITE(UGOUT) QVEL*TIME + TBEGIN,   ((U(L,K),L=1,LC),K=1,KC),((V(L,K),L=1,LC),K=1,KC),((WVPP(L,K,3),L=1,LC),K=1,KC)
        /// ELSE
        ///   WRITE(UGOUT,REC=L) QVEL*TIME + TBEGIN,((U(L,K),L=1,LC),K=1,KC),((V(L,K),L=1,LC),K=1,KC),((WVPP(L,K,3),L=1,LC),K=1,KC)
        /// ENDIF                       
        /// </remarks>
        public bool ScanData1030()
        {
            // No leading header-size integer is read here, and the fixed part of the header below
            // is 20 bytes rather than the 24 of 7202 and 7300.
            m_IC = m_Reader.ReadInt32();
            m_JC = m_Reader.ReadInt32();
            m_KC = m_Reader.ReadInt32();
            m_LC = m_Reader.ReadInt32();
            ReadRSSBC();

            AddParam(Parameters.VelVec, 3, m_KC, 1, 0, typeof(float), 3 * m_KC);
            AddParam(Parameters.VelX, 1, m_KC, 3, 0, typeof(float), m_KC);
            AddParam(Parameters.VelY, 1, m_KC, 3, 1, typeof(float), m_KC, 4);
            AddParam(Parameters.VelZ, 1, m_KC, 3, 2, typeof(float), m_KC, 8);
            m_LayerSize = 12;
            m_CellSize = m_KC * m_LayerSize;
            m_HeaderSize = 20 + ((int)m_LC + 3) * 4 * 4;
            m_FieldOffset = 12;
            m_TimeOffset = 4;
            m_TimeIsDouble = false;
            m_FieldSize = m_LC * m_CellSize;
            m_BlockSize = m_FieldSize + m_FieldOffset;
            return true;          
        }

        /// <remarks>
        /// IF(ISTRAN(6).EQ.0) THEN
        ///   OPEN(UGOUT,FILE='EE_VEL.OUT'         ,FORM='BINARY')
        ///   WRITE(UGOUT)LA,KC,LC
        ///   WRITE(UGOUT)(RSSBCE(L) ,L=1,LC),(RSSBCW(L) ,L=1,LC),(RSSBCS(L) ,L=1,LC),
        /// &                           (RSSBCN(L) ,L=1,LC)
        /// ELSE
        ///   OPEN(UGOUT,FILE='EE_VEL.OUT',FORM='BINARY',STATUS='UNKNOWN',ACCESS='DIRECT',RECL=4*(LA*KC*3+2))
        /// ENDIF
        ///!--COMPUTE:----------------------------------------------------------EE_VEL.OUT
        /// L=INCTIME
        /// LUVR=NCTICS
        /// 
        /// IF(ISTRAN(6).EQ.0) THEN
        ///   WRITE(UGOUT) QQ(1,1,6),   ((U(L,K),L=1,LC),K=1,KC),((V(L,K),L=1,LC),K=1,KC),((WVPP(L,K,3),L=1,LC),K=1,KC)
        /// ELSE
        ///   WRITE(UGOUT,REC=L) QQ(1,1,6),((U(L,K),L=1,LC),K=1,KC),((V(L,K),L=1,LC),K=1,KC),((WVPP(L,K,3),L=1,LC),K=1,KC)
        /// ENDIF                       
        /// </remarks>
        public bool ScanData1020()
        {
            // Same layout as ScanData1030; only the version range that reaches it differs.
            m_IC = m_Reader.ReadInt32();
            m_JC = m_Reader.ReadInt32();
            m_KC = m_Reader.ReadInt32();
            m_LC = m_Reader.ReadInt32();
            ReadRSSBC();

            AddParam(Parameters.VelVec, 3, m_KC, 1, 0, typeof(float), 3 * m_KC);
            AddParam(Parameters.VelX, 1, m_KC, 3, 0, typeof(float), m_KC);
            AddParam(Parameters.VelY, 1, m_KC, 3, 1, typeof(float), m_KC, 4);
            AddParam(Parameters.VelZ, 1, m_KC, 3, 2, typeof(float), m_KC, 8);
            m_LayerSize = 12;
            m_CellSize = m_KC * m_LayerSize;
            m_HeaderSize = 20 + ((int)m_LC + 3) * 4 * 4;
            m_FieldOffset = 12;
            m_TimeOffset = 4;
            m_TimeIsDouble = false;
            m_FieldSize = m_LC * m_CellSize;
            m_BlockSize = m_FieldSize + m_FieldOffset;
            return true;
        }

        /// <remarks>
        /// IF(ISTRAN(6).EQ.0) THEN
        ///   OPEN(UGOUT,FILE='EE_VEL.OUT',FORM='BINARY')
        ///   WRITE(UGOUT)LA,KC,LC
        /// ELSE
        ///   OPEN(UGOUT,FILE='EE_VEL.OUT',FORM='BINARY',STATUS='UNKNOWN',ACCESS='DIRECT',RECL=4*(5))
        /// ENDIF
        ///!--COMPUTE:----------------------------------------------------------EE_VEL.OUT
        /// IF(ISTRAN(6).EQ.0) THEN
        ///   WRITE(UGOUT) QQ(1,1,6),   ((u(L,K),L=1,LA),K=1,KC),((v(L,K),L=1,LA),K=1,KC)
        /// ELSE
        ///   WRITE(UGOUT,REC=L) QQ(1,1,6),   ((u(L,K),L=1,LA),K=1,KC),((v(L,K),L=1,LA),K=1,KC)
        /// ENDIF                         
        /// </remarks>
        public bool ScanData0000()
        {
            // Oldest layout: no coefficient arrays are read, and only U and V are stored, so
            // layers are 8 bytes and VelZ is not registered.
            m_IC = m_Reader.ReadInt32();
            m_JC = m_Reader.ReadInt32();
            m_KC = m_Reader.ReadInt32();
            m_LC = m_Reader.ReadInt32();

            AddParam(Parameters.VelVec, 2, m_KC, 1, 0, typeof(float), 2 * m_KC);
            AddParam(Parameters.VelX, 1, m_KC, 2, 0, typeof(float), m_KC);
            AddParam(Parameters.VelY, 1, m_KC, 2, 1, typeof(float), m_KC, 4);
            m_LayerSize = 8;
            m_CellSize = m_KC * m_LayerSize;
            // The fixed 20-byte header has no coefficient arrays after the counts.
            m_HeaderSize = 20;
            m_FieldOffset = 12;
            m_TimeOffset = 4;
            m_TimeIsDouble = false;
            m_FieldSize = m_LC * m_CellSize;
            m_BlockSize = m_FieldSize + m_FieldOffset;
            return true;
        }

        /// <summary>
        /// Reads the four face-coefficient arrays, stored one after another with LC + 3 floats
        /// each, in one ReadBytes call and splits them by byte offset. For example, LC = 100 gives
        /// 103 floats (412 bytes) per array and 1648 bytes in all. Buffer.BlockCopy copies raw
        /// bytes, so the floats take the machine's byte order. The rotation methods index these
        /// arrays by cell.ID.
        /// </summary>
        void ReadRSSBC()
        {
            var LCS = m_LC + 3;
            RSSBCE = new float[LCS];
            RSSBCW = new float[LCS];
            RSSBCS = new float[LCS];
            RSSBCN = new float[LCS];
            var byts = LCS * 4;
            // If the stream ends early, ReadBytes returns fewer bytes and the later BlockCopy
            // calls throw.
            byte[] data = m_Reader.ReadBytes(4 * byts);
            Buffer.BlockCopy(data, 0, RSSBCE, 0, byts);
            Buffer.BlockCopy(data, byts, RSSBCW, 0, byts);
            Buffer.BlockCopy(data, 2 * byts, RSSBCS, 0, byts);
            Buffer.BlockCopy(data, 3 * byts, RSSBCN, 0, byts);
        }
        #endregion

        #region Data Access

        /// <summary>
        /// Decodes one version 8400 time step from m_Buffer into [component][cell][layer]. The
        /// buffer holds each component as a block of m_Cell3D floats, with cells packed back to
        /// back and only their active layers stored. off counts the floats used by earlier cells,
        /// and component i starts i * m_Cell3D floats in. Layers below KL - 1 stay zero.
        /// </summary>
        public float[][][] ReadField_8_4_0(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            // A non-null m_Vel with a matching m_TimeIdx returns the stored rotated field instead
            // of raw data; ReadData uses this reference to avoid rotating twice.
            if (m_Vel != null && m_TimeIdx == timeIdx )
            {
                return m_Vel;
            }
            ReadBuffer(timeIdx);
            var fieldData = new float[3][][];
            for (int i = 0; i < 3; i++)
            {
                fieldData[i] = new float[m_LC][];
            }
            int cellSize = (int)m_Cell3D;
            var off = 0;

            for (int l = 0; l < m_LC; l++)
            {
                Cell cell = m_model.Grid.Cells[l];

                var ksrc = cell.KL - 1;
                var kcnt = (m_KC - cell.KL + 1);
                for (var i = 0; i < 3; i++)
                {
                    fieldData[i][l] = new float[m_KC];
                    // Example: KC = 5 and KL = 3 give ksrc = 2 and kcnt = 3, so three floats land
                    // in layers 2 to 4; with off = 10 and m_Cell3D = 400, the V values start at
                    // float 410, byte 1640.
                    Buffer.BlockCopy(m_Buffer, (off + i * cellSize) * 4, fieldData[i][l], ksrc * 4, kcnt * 4);
                }
                off += kcnt;
            }
            return fieldData;
        }
        
        /// <summary>
        /// Decodes a version 8300 time step from m_Buffer. Each cell stores only its active layers,
        /// with U, V and W interleaved at 12 bytes per layer, and cells follow one another. off is
        /// a byte offset that grows by 12 * kcnt per cell.
        /// </summary>
        public float[][][] ReadField_8_3_0(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            if (m_Vel != null && m_TimeIdx == timeIdx)
            {
                return m_Vel;
            }
            ReadBuffer(timeIdx);
            var fieldData = EVRALIX.Common.SystemHelpers.ArrayResize.New<float>(3, m_LC, m_KC);
            int idx = 0;
            int off = 0;

            for (int l = 0; l < m_LC; l++)
            {
                Cell cell = m_model.Grid.Cells[l];

                var ksrc = cell.KL - 1;
                var kcnt = (m_KC - cell.KL + 1);
                for (int k = ksrc; k < m_KC; k++)
                {
                    // Example: off = 120, ksrc = 2 and k = 3 give idx = 120 + 12 = 132, so U, V
                    // and W come from bytes 132, 136 and 140.
                    idx = off + (k - ksrc) * 3 * 4;
                    for (var i = 0; i < 3; i++)
                    {
                        fieldData[i][l][k] = System.BitConverter.ToSingle(m_Buffer, idx);
                        idx = idx + 4;
                    }
                }
                off += 3 * kcnt * 4;
            }
            return fieldData;
        }

        /// <summary>
        /// Decodes an older time step in which every cell holds a full KC layers of NV interleaved
        /// floats, so the offsets are fixed. When IsSGZ is true, layers below KL - 1 are skipped
        /// and stay zero. With NV = 2 the third component stays zero.
        /// </summary>
        public float[][][] ReadField_7_3_0(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            if (m_Vel != null && m_TimeIdx == timeIdx)
            {
                return m_Vel;
            }
            ReadBuffer(timeIdx);
            var fieldData = EVRALIX.Common.SystemHelpers.ArrayResize.New<float>(3, m_LC, m_KC);

            int idx = 0;
            int NV = m_ver > 101 ? 3 : 2;

            for (int l = 0; l < m_LC; l++)
            {
                int ksrc = IsSGZ(false) ? m_model.Grid.Cells[l].KL - 1 : 0;
                for (int k = ksrc; k < m_KC; k++)
                {
                    // Example: l = 2, k = 1, NV = 3, KC = 5 gives (30 + 3) * 4 = byte 132.
                    idx = (l * NV * m_KC + k * NV) * 4;
                    for (var i = 0; i < NV; i++)
                    {
                        fieldData[i][l][k] = System.BitConverter.ToSingle(m_Buffer, idx);
                        idx = idx + 4;
                    }
                }
            }
            return fieldData;
        }

        /// <summary>
        /// Builds a new m_Vel from raw components V indexed by grid position. For each active
        /// layer, the cell's U and its east neighbour's U are weighted by RSSBCW and RSSBCE and
        /// averaged. The cell's V and its north neighbour's V are handled the same way with RSSBCS
        /// and RSSBCN. The pair is then turned by CUE, CVE, CUN and CVN, and W is copied. A missing
        /// neighbour adds 0.
        /// </summary>
        public void RotateDomainVelocities(float[][][] V)
        {
            if (V == null)
            {
                return;
            }

            // m_Vel is allocated before the loop, so an exception part-way leaves it partly
            // filled; the catch only shows a message.
            m_Vel = EVRALIX.Common.SystemHelpers.ArrayResize.New<float>(3, m_LC, m_KC);
            try
            {
                for (int i, LE, LN, k = 0; k < m_LC; k++)
                {
                    Cell cell = m_model.Grid.Cells[k];
                    Cell cellN = cell.North;
                    Cell cellE = cell.East;
                    i = cell.ID;
                    // ID - 1 turns a neighbour's ID into its row in V, while the coefficient
                    // arrays are indexed by the ID itself (i).
                    LN = cellN == null ? -1 : cellN.ID - 1;
                    LE = cellE == null ? -1 : cellE.ID - 1;

                    for (int l = cell.KL - 1; l < m_KC; l++)
                    {
                        float Ue = cellE == null ? 0 : V[0][LE][l];
                        float Vn = cellN == null ? 0 : V[1][LN][l];
                        float Uw = V[0][k][l];
                        float Vs = V[1][k][l];

                        // Example: RSSBCE = RSSBCW = 1, Ue = 2 and Uw = 4 give 0.5 * (2 + 4) = 3;
                        // with CUE = 1 and CVE = 0 the first output component is 3.
                        Uw = 0.5f * (RSSBCE[i] * Ue + RSSBCW[i] * Uw);
                        Vs = 0.5f * (RSSBCN[i] * Vn + RSSBCS[i] * Vs);

                        m_Vel[0][k][l] = cell.CUE * Uw + cell.CVE * Vs;
                        m_Vel[1][k][l] = cell.CUN * Uw + cell.CVN * Vs;
                        m_Vel[2][k][l] = V[2][k][l];
                    }
                }
            }
            catch (Exception ex)
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show(
                    "Rotate Velocity Error: " + ex.Message);
            }
        }


        /// <summary>
        /// Per-cell form of the same averaging and rotation with explicit rows. i is the output row
        /// in result, LL is the cell's own row in values, and LE and LN are its east and north
        /// neighbour rows, or -1 when absent. This lets values hold any subset of cells in any
        /// order, as ReadCellData builds it.
        /// </summary>
        public void RotateCellVelocity(Cell cell, float[][][] values, ref float[][][] result,
            int i, int LL, int LE, int LN)
        {
            if (cell == null || values == null)
            {
                return;
            }
            
            int ir = cell.ID;
            int kl = cell.KL - 1;
            try
            {
                for (int l = kl; l < m_KC; l++)
                {
                    float Ue = LE == -1 ? 0 : values[0][LE][l];
                    float Vn = LN == -1 ? 0 : values[1][LN][l];
                    float Uw = values[0][LL][l];
                    float Vs = values[1][LL][l];

                    Vs = 0.5f * (RSSBCN[ir] * Vn + RSSBCS[ir] * Vs);
                    Uw = 0.5f * (RSSBCE[ir] * Ue + RSSBCW[ir] * Uw);
                    result[0][i][l] = (float) (cell.CUE * Uw + cell.CVE * Vs);
                    result[1][i][l] = (float) (cell.CUN * Uw + cell.CVN * Vs);
                    // W is zero when values has only two components, as ReadData083_Cell returns
                    // with NV = 2.
                    result[2][i][l] = LL == -1 || values.Length < 3 ? 0 : values[2][LL][l];
                }
            }
            catch (Exception ex)
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show(
                    "Rotate Velocity Error: " + ex.Message);
            }
        }
        /// <summary>
        /// Reads raw, unrotated components for one cell at one time step straight from the stream.
        /// It returns null for an unknown parameter, an inactive item or a closed file. The
        /// position is header + timeIdx * block + field offset + the cell's offset. For example,
        /// header 1672, block 6016, offset 16, timeIdx 2, cellIdx 10 and cell size 60 give 1672 +
        /// 12032 + 16 + 600 = 14320. Values are read layer by layer with components interleaved.
        /// </summary>
        public override float[][] ReadCellValues(Parameters parId, int cellIdx, int timeIdx, int cmpIdx = -1)
        {
            int timeCnt = SnapShots;
            if (!m_items.ContainsKey(parId))
            {
                return null;
            }
            OutputItem item = this.m_items[parId];
            if (m_IsOpened && item != null && item.Active &&
                timeIdx >= 0 && timeIdx <= timeCnt)
            {
                var layCnt = item.Layers;
                var compCnt = item.Classes;
                long blockIdx;
                var data = new float[compCnt][];
                for (int i = 0; i < compCnt; i++)
                {
                    data[i] = new float[layCnt];
                }

                blockIdx = m_HeaderSize + timeIdx * m_BlockSize + m_FieldOffset;

                if (IsSGZ(ForceSGZ))
                {
                    // Under the SGZ layout cells differ in size, so the position comes from
                    // GetCellPositionSGZ scaled by the component count rather than from a fixed
                    // cell size.
                    blockIdx += GetCellPositionSGZ(cellIdx) * compCnt;
                }
                else
                {
                    blockIdx += cellIdx * this.m_CellSize;
                }
                m_Stream.Position = blockIdx;
                
                for (int i = 0; i < layCnt; i++)
                {
                    for (int comp = 0; comp < compCnt; comp++)
                    {
                        data[comp][i] = m_Reader.ReadSingle();
                    }
                }
                return data;
            }
            return null;
        }

        /// <summary>
        /// Returns rotated velocities for one time step. A cell list goes to ReadCellData, which
        /// reads only those cells and their neighbours. Otherwise the whole domain is read by the
        /// method for the file's version, rotated into m_Vel and sliced by parameter.
        /// </summary>
        public override float[][][] ReadData(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            float[][][] values = null; ;

            // Time indices at or beyond SnapShots return null, and so does an empty cellIdx array.
            if (timeIdx >= SnapShots)
            {
                return null;
            }
            var LC2Read = (cellIdx == null) ? m_LC : cellIdx.Length;
            if (LC2Read == 0)
            {
                return null;
            }

            if (cellIdx != null)
            {
                return ReadCellData(parId, timeIdx, cellIdx);
            }
            if (m_model != null && m_KC != m_model.Grid.KC)
            {
                Console.WriteLine("Warning: Invalid EE_VEL file: KC does not match!");
                return null;
            }

            // Dispatch uses only m_ver, so a version 8300 file scanned with the 7300 layout is
            // still read through ReadData083.
            if (m_ver >= 8400)
            {
                values = ReadDataWC_ByPar(parId, timeIdx, true);
            }
            else if (m_ver >= 8300)
            {
                values = ReadData083(parId, timeIdx);
            }
            else //Version < 8300
            {
                values = ReadField_7_3_0(parId, timeIdx, cellIdx);
            }
            /*
             * The velocities need to be rotated. The coefficients are on the output header.
             */
            if (values != m_Vel)
            {
                // Reference comparison: only a cache hit returns m_Vel itself, which is already
                // rotated; any freshly read array is rotated into a new m_Vel.
                RotateDomainVelocities(values);
            }

            // cellIdx is always null here, so GetDataForSelectedCells gets the whole domain. The
            // vector-style parameters receive all three rotated components, and VelX, VelY and
            // VelZ one each; any other parameter gives null.
            switch (parId)
            {
                case Parameters.Velocity:
                case Parameters.VelVec:
                case Parameters.VelMag:
                case Parameters.VelDir:
                case Parameters.VelFlow:
                case Parameters.VelMagXYZ:
                    return GetDataForSelectedCells(m_Vel, 3, m_KC, cellIdx);
                case Parameters.VelX:
                    return GetDataForSelectedCells(new float[][][] { m_Vel[0] }, 1, m_KC, cellIdx);
                case Parameters.VelY:
                    return GetDataForSelectedCells(new float[][][] { m_Vel[1] }, 1, m_KC, cellIdx);
                case Parameters.VelZ:
                    return GetDataForSelectedCells(new float[][][] { m_Vel[2] }, 1, m_KC, cellIdx);
            }
            return null;
        }


        /// <summary>
        /// Returns raw components for the listed cells, or for all cells when cellIdx is null, with
        /// rows in cellIdx order. Version 8400 files go through ReadCell_084, and every older
        /// version goes through ReadData083_Cell.
        /// </summary>
        public float[][][] ReadVelocities_UnRotated(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            if (m_model != null && m_KC != m_model.Grid.KC)
            {
                Console.WriteLine("Warning: Invalid EE_VEL file: KC does not match!");
                return null;
            }

            if (m_ver >= 8400)
            {
                return ReadCell_084(parId, timeIdx, cellIdx, true);
            }            
            else //Version < 8400
            {
                return ReadData083_Cell(parId, timeIdx, cellIdx);
            }
        }

        /// <summary>
        /// Rotating a cell needs its east and north neighbours. So the requested cells and those
        /// neighbours are gathered, read once unrotated, and each requested cell is rotated into
        /// row idx of the result. cellIdx must not be null, since its Length is read directly.
        /// </summary>
        public override float[][][] ReadCellData(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            int l, lw, le, ln;
            int cellCnt = cellIdx.Length;
            List<int> cells = new List<int>();

            for (int i = 0; i < cellCnt; i++)
            {
                l  = cellIdx[i];
                Cell cell = m_model.Grid.Cells[l];                
                if (cell != null)
                {
                    cells.Add(l);
                    if (cell.North != null)
                    {
                        cells.Add( cell.North.ID - 1);
                    }
                    if (cell.East != null)
                    {
                        cells.Add(cell.East.ID - 1);
                    }
                }
            }

            // Distinct drops cells shared as neighbours and keeps first-occurrence order, so
            // IndexOf positions below match the rows of values. Example: a request for [4], where
            // cell 4 has north ID 9 and east ID 6, gives [4, 8, 5], so lw = 0, ln = 1 and le = 2.
            var cells2Read = cells.Distinct().ToList();

            var values = ReadVelocities_UnRotated(Parameters.VelVec, timeIdx, cells2Read.ToArray());
            
            if (values == null)
            {
                return null;
            }
            var res = EVRALIX.Common.SystemHelpers.ArrayResize.New<float>(3, cellCnt, m_KC);
            
            for (int idx = 0; idx < cellCnt; idx++)
            {
                l = cellIdx[idx];
                Cell cell = m_model.Grid.Cells[l];
                // Rows for cells missing from the grid stay zero.
                if (cell == null)
                {
                    continue;
                }
                lw = cells2Read.IndexOf(l);
                ln = cell.North != null ? cells2Read.IndexOf(cell.North.ID - 1) : -1;
                le = cell.East != null ? cells2Read.IndexOf(cell.East.ID - 1) : -1;

                // The arguments map, in order, to RotateCellVelocity's i, LL, LE and LN.
                RotateCellVelocity(cell, values, ref res, idx, lw, le, ln);
            }
            return res;
        }
        
        /// <summary>
        /// Reads the whole field of one time step with a single ReadBytes and hands it to GetData
        /// cell by cell, with foff tracking the position in that byte array. The file is opened and
        /// closed around the read only when it was not already open.
        /// </summary>
        public float[][][] ReadData083(Parameters parId, int timeIdx)
        {
            int fieldIdx;
            int LC2Read = this.m_LC;
            float[][][] values = null;
            bool isOpen = m_IsOpened;

            if (!isOpen) 
            {
                Open(false);
            }
            long blockIdx = m_HeaderSize + timeIdx * m_BlockSize + m_FieldOffset;
            m_Stream.Position = blockIdx;
            var count = ((int)m_BlockSize);
            byte[] field = m_Reader.ReadBytes((int)m_FieldSize);
            if (!isOpen)
            {
                Close();
            }

            int foff = 0;
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize3D<float>(ref values, 3, m_LC, m_KC);

            for (int i = 0; i < this.m_LC; i++)
            {

                // The fieldIdx passed to GetData is the cell's first active layer, KL - 1, under
                // the SGZ layout, and 0 otherwise.
                fieldIdx = IsSGZ(false) ? this.m_model.Grid.Cells[i].KL - 1 : 0;
                blockIdx = GetData(blockIdx, fieldIdx, m_KC, 3, i, field, ref foff,
                    ref values, parId == Parameters.VelVec, false);
            }
            return values;
        }
        
        /// <summary>
        /// Reads one time step for selected cells by seeking to each cell's record, so rows of
        /// values follow cellIdx order, or grid order when it is null. Seeks start from the block's
        /// field and add l * m_CellSize for fixed layouts or GetCellPositionSGZ(l) * NV under SGZ.
        /// </summary>
        public float[][][] ReadData083_Cell(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            int fieldIdx;
            // Versions up to 101 store two components, matching Get_BlockSzize.
            int NV = m_ver > 101 ? 3 : 2;

            var cellcnt = cellIdx == null ? m_LC : cellIdx.Length;
            float[][][] values = null;
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize3D<float>(ref values, NV, cellcnt, m_KC);
            long blockIdx = this.m_HeaderSize + timeIdx * this.m_BlockSize + m_FieldOffset;

            bool isOpen = IsOpened;

            // Opens the file only for this read when it is closed and closes it again at the end,
            // so the caller's open state is kept.
            if (!isOpen)
            {
                Open(false);
            }
            long blockIdxDef = blockIdx;
            Cell cell = null;
            for (int i = 0; i < cellcnt; i++)
            {
                int l = cellIdx == null? i : cellIdx[i];
                if (l >= 0)
                {
                    cell = m_model.Grid.Cells[l];
                }
                if (cell != null)
                {

                    fieldIdx = cell.KL - 1;
                    if (!IsSGZ(false))
                    {
                        blockIdx = blockIdxDef + l * m_CellSize;
                    }
                    else
                    {
                        blockIdx = blockIdxDef + GetCellPositionSGZ(l) * NV;
                    }
                    GetCellData_083(ref blockIdx, ref m_Stream, ref m_Reader, fieldIdx, m_KC, NV, cellcnt, i, ref values,
                            parId == Parameters.VelVec, false);
                }
            }

            if (!isOpen)
            {
                Close();
            }            
            return values;
        }

        /// <summary>
        /// GetVelocityField: Reads the cell-center U/V components and interpolate them to the cell faces then
        /// rotate to get U/V of the regular grid
        /// </summary>
        /// <param name="grd"></param>
        /// <param name="timeIdx"></param>
        /// <returns></returns>
        public float[][][] GetRotatedVelocity(Grid grd, int timeIdx)
        {
            // Output sizes come from the passed grid, while the raw read covers every cell in grid
            // order, so each cell uses its own index as both input and output row.
            var fullCellCnt = grd.LC;
            var kcMax = grd.KC;
            var values = ReadVelocities_UnRotated(Parameters.VelVec, timeIdx);
            
            float[][][] result = null;
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize3D<float>(ref result, 3, fullCellCnt, kcMax);

            for (int lC = 0; lC < fullCellCnt; lC++)
            {
                Cell cell = grd.Cells[lC];                                
                Cell cellN = cell.North;
                Cell cellE = cell.East;
                // ID - 1 works as a neighbour row here because the unrotated read covers every
                // cell in grid order.
                RotateCellVelocity(cell, values, ref result, lC, lC,
                         cellE == null ? -1 : cellE.ID - 1, cellN == null ? -1 : cellN.ID - 1);
            }
            return result;
        }


        /// <summary>
        /// GetVelocityField: Gets a velocity field for computing concentrations on the regular grid
        /// </summary>
        /// <param name="grd"></param>
        /// <param name="timeIdx"></param>
        /// <param name="cellIdx"></param>
        /// <returns></returns>
        public float[][][] GetVelocityField(Grid grd, 
            int timeIdx, int[] cellIdx = null)
        {
            // Without a cell list, the whole grid is rotated through GetRotatedVelocity, which
            // does not use the m_Vel cache; with a list, only those cells and their neighbours are
            // read via ReadCellData.
            if (cellIdx == null)
            {
                return GetRotatedVelocity(grd, timeIdx);
            }
            return ReadCellData(Parameters.VelVec, timeIdx, cellIdx);
        }
        #endregion
    }
}
