/*
 * Particle-count parameter that adds VIEW_TS, VIEW_VP and VIEW_LP views to the base class and
 * replaces its 2DH layer build. Its BuildLayer2DH reads LPT records only past the first record or
 * for the entire track. It then binds initial and tracked positions into an LPTLayer and counts
 * particles per cell with the inherited BindingData. When there is neither data nor a first-record
 * index, the layer is left as it was.
 */
using EVRALIX.Common.Enums;
namespace EVRALIX.EFDC.Parameter;

using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;

public class ParticleCount : LagrangianParticleTracking
{
    public ParticleCount(Model model) : base(model, Parameters.LPT_Count)
    {
        Name = "Particles";
        Desc = "Particle Count";
        Abbr = "";
        m_units = new Units[2] { new UnitDimensionless(), new UnitDimensionless() };
        ViewOpt = VIEW_TS | VIEW_VP | VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D;
    }

    public override void BuildLayer2DH(ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts)
    {
        if ((ViewOpt & VIEW_2DH) == 0)
            return;

        m_lyrOpt = lyrOpts.LayerOption;
        m_clsOpt = lyrOpts.ClassOption;

        timeIdx = GetTimeIdx(time, timeIdx);
        List<DrifterPosition>[] tmpDriftersdata = null;
        // Reading is skipped at the first record unless the entire track is wanted, matching
        // GetData, which returns null there.
        if (timeIdx > 0 || lyrOpts.TimeOption == 2)
        {
            tmpDriftersdata = GetData(time, lyrOpts.TimeOption, lyrOpts.TimeLen);
        }

        if (timeIdx == 0 || tmpDriftersdata != null)
        {
            // A null layer casts to null and is replaced by a new LPTLayer just below.
            var lyrLPT = (LPTLayer)layer;
            if (lyrLPT == null)
            {
                lyrLPT = new LPTLayer(0, m_model);
                lyrLPT.DataLoading += UpdateLayerData2DH;
            }

            if (lyrLPT.Times == null)
            {
                lyrLPT.Times = m_model.GetTimes(ID, false);
            }

            lyrLPT.Depth = Depth;
            lyrLPT.BotElv = BotElv;
            // TimeIdxs goes along with Depth and BotElv, which GetData filled in the same record
            // order.
            lyrLPT.TimeIdxs = TimeIdxs;
            lyrLPT.TimeIdx = timeIdx;
            lyrLPT.Time = time;
            lyrLPT.Parameter = this;

            // The base name is reset unless the user renamed the layer, since GetLayerName builds
            // on it for layer option 4 and keeps it for unknown time options.
            if (!lyrLPT.IsUserChanged)
                lyrLPT.Name = Name;

            lyrLPT.LayerOption = lyrOpts.LayerOption;
            lyrLPT.TimeOption = lyrOpts.TimeOption;
            lyrLPT.TimeLen = lyrOpts.TimeLen;

            if (lyrLPT.ShowIP || timeIdx == 0)
            {
                lyrLPT.BindingDriftersIC();
            }

            if (lyrLPT.TimeOption == 0 && tmpDriftersdata != null)
            {
                lyrLPT.BindingDrifters(tmpDriftersdata[0]);
            }
            else
            {
                if (tmpDriftersdata != null)
                {
                    lyrLPT.BindingDrifters(tmpDriftersdata);
                }
            }

            BindingData(ref lyrLPT);
            layer = lyrLPT;
            layer.Parameter = this;
            layer.Group = Group;
            layer.FixedLayer = true;
            layer.Model = lyrLPT.Model;
            layer.LayerOption = lyrOpts.LayerOption;
            layer.IsLegendOn = true;
            layer.Name = GetLayerName(lyrLPT);
        }
    }
}
