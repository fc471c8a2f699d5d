/*
 * Mesh that draws one flat textured square per power gauge, up to a fixed capacity set at
 * construction. Callers rebuild the list with ClearGauges and AddGauge, then call Update. Update
 * writes six vertices per gauge into the preallocated vertex array and records how many triangles
 * to draw. Each square takes its gauge's color, with the gauge value as its alpha.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Barrage;
using Barrage.Shaders;
using Barrage.Global.Vertex;
using Barrage.GameUtils.Meshes;
using Barrage.Textures;

namespace AvatarBump.Items.Meshes
{
  class PowerGaugeMesh: UserVertexMesh<VertexPositionColorUV>
  {
    public PowerGaugeMesh(int maxGaugeCount): base()
    {
      this.maxGaugeCount = maxGaugeCount;
      gauges = new List<Gauge>(maxGaugeCount);

      // Each gauge is two triangles of three vertices, so the buffer holds every gauge the
      // capacity allows.
      initMesh(6 * maxGaugeCount);

      var material = new Material();
      material.Texture = TextureManager.Textures["PowerGauge"];
      materials.Add(material);
      shader = ShaderManager.Shaders["PowerGauge"];
    }

    public void ClearGauges()
    {
      gauges.Clear();
    }

    public void AddGauge(Vector3 worldPos, Color color, float powerGauge)
    {
      Gauge gauge = new Gauge();
      gauge.position = worldPos;
      gauge.color = color;
      gauge.powerGauge = powerGauge;

      gauges.Add(gauge);
    }


    public override PrimitiveType PrimitiveType
    {
      get { return PrimitiveType.TriangleList; }
    }

    public override int PrimitiveCount
    {
      get
      {
        // Only the gauges written by the last Update are drawn, and older vertices past gaugeCount
        // are left out.
        return 2*gaugeCount;
      }
    }


    public void Update()
    {
      var vertices = Vertices;

      // This is half the side length, so each square spans 1.26 units in X and Z, centred on the
      // gauge position and flat at its height.
      float size = 0.63f;

      for (int i = 0; i < gauges.Count; i++)
      {
        Gauge gauge = gauges[i];
        Color color = new Color(gauge.color, gauge.powerGauge);

        // Gauges added beyond capacity are skipped: with capacity 4 and 6 gauges added, only the
        // first 4 get vertices.
        if (i >= maxGaugeCount)
          break;

        vertices[i*6 + 0] = new VertexPositionColorUV(gauge.position + new Vector3(-size, 0, -size), color, new Vector2(0, 0));
        vertices[i*6 + 1] = new VertexPositionColorUV(gauge.position + new Vector3(size, 0, -size), color, new Vector2(1, 0));
        vertices[i*6 + 2] = new VertexPositionColorUV(gauge.position + new Vector3(-size, 0, size), color, new Vector2(0, 1));
        vertices[i*6 + 3] = new VertexPositionColorUV(gauge.position + new Vector3(-size, 0, size), color, new Vector2(0, 1));
        vertices[i*6 + 4] = new VertexPositionColorUV(gauge.position + new Vector3(size, 0, -size), color, new Vector2(1, 0));
        vertices[i*6 + 5] = new VertexPositionColorUV(gauge.position + new Vector3(size, 0, size), color, new Vector2(1, 1));
      }

      gaugeCount = Math.Min(gauges.Count, maxGaugeCount);
      updateBoundingSphere();
    }


    struct Gauge
    {
      public Vector3 position;
      public Color color;
      public float powerGauge;
    }
    List<Gauge> gauges;
    int maxGaugeCount;
    int gaugeCount;
  }
}
