/*
 * Generates Poisson-disc samples in a ring centred on the origin, between InnerRadius and
 * OuterRadius, with no two accepted samples closer than RadiusBetweenPoints. Sample lazily yields
 * a random seed point in the ring. It then repeatedly picks a random active sample and tries up to
 * 30 candidates one to two spacings around it, retiring the sample when every try fails. A
 * background grid holds at most one sample per cell, so each distance check scans only a 5×5 block
 * of cells. Sample never clears the grid, so Reset must run after changing OuterRadius or the
 * spacing and between runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ElleLia.Utility

{
    public class PoissonDiscRing
    {
        /// <summary>
        /// Number of candidates tried around an active sample before it is retired.
        /// </summary>
        const int _attemptsBeforeFailure = 30;
        /// <summary>
        /// Cell indices are (coordinate + OuterRadius) / _cellSize on each axis; null marks an
        /// empty cell.
        /// </summary>
        Vector2?[,] _grid;
        /// <summary>
        /// The squared radii let the checks compare sqrMagnitude without square roots.
        /// </summary>
        float _radiusBetweenPointsPow;
        float _innerRadiusPow;
        float _outerRadiusPow;

        float _radiusBetweenPoints;
        public float RadiusBetweenPoints
        {
            get { return _radiusBetweenPoints; }
            set
            {
                _radiusBetweenPoints = value;
                _radiusBetweenPointsPow = _radiusBetweenPoints * _radiusBetweenPoints;
                // The cell diagonal equals the spacing, so two accepted samples can never share a
                // cell; with spacing 1, cells are about 0.707 wide.
                _cellSize = _radiusBetweenPoints / Mathf.Sqrt(2);
            }
        }
        float _innerRadius;
        public float InnerRadius
        {
            get { return _innerRadius; }
            set
            {
                _innerRadius = value;
                _innerRadiusPow = _innerRadius * _innerRadius;
            }
        }

        float _outerRadius;
        public float OuterRadius
        {
            get { return _outerRadius; }
            set
            {
                _outerRadius = value;
                _outerRadiusPow = _outerRadius * _outerRadius;
            }
        }

        List<Vector2> _samples = new List<Vector2>();
        float _cellSize;

        public PoissonDiscRing()
        {
            RadiusBetweenPoints = 1;
            InnerRadius = 0;
            OuterRadius = 1;
            // Reset runs after the setters so the grid is sized from the defaults: ceil(2 × 1 /
            // 0.707) = 3 cells per side.
            Reset();
        }

        public IEnumerable<Vector2> Sample()
        {
            // The seed point is added without a distance check.
            yield return AddSample(GetRandomPoint());

            while (_samples.Count > 0)
            {
                var i = UnityEngine.Random.Range(0, _samples.Count);
                Vector2 sample = _samples[i];
                bool found = false;

                for (int j = 0; j < _attemptsBeforeFailure; ++j)
                {
                    var newSample = GetRandomAround(sample);
                    if (!CheckSample(newSample))
                        continue;

                    found = true;
                    // After a success the loop picks a new random active sample, and the current
                    // one stays active.
                    yield return AddSample(newSample);
                    break;
                }

                if (!found)
                {
                    // Moving the last element into slot i and dropping the tail removes in
                    // constant time; the reordering is harmless because picks are random.
                    _samples[i] = _samples[_samples.Count - 1];
                    _samples.RemoveAt(_samples.Count - 1);
                }
            }
        }

        public void Reset()
        {
            _samples.Clear();
            // The grid spans the square from -OuterRadius to OuterRadius on both axes.
            var sideLength = Mathf.CeilToInt(2 * OuterRadius / _cellSize);
            _grid = new Vector2?[sideLength, sideLength];
        }

        private bool CheckSample(Vector2 p_sample)
        {
            var sqrMag = p_sample.sqrMagnitude;

            // Rejects candidates outside the outer circle or inside the inner one.
            if (sqrMag > _outerRadiusPow || sqrMag < _innerRadiusPow)
                return false;

            return IsSampleFarEnough(p_sample);
        }

        private bool IsSampleFarEnough(Vector2 p_sample)
        {
            int x = (int)((p_sample.x + OuterRadius) / _cellSize);
            int y = (int)((p_sample.y + OuterRadius) / _cellSize);
            var xBounds = x >= 0 && x < _grid.GetLength(0);
            var yBounds = y >= 0 && y < _grid.GetLength(1);

            if (!xBounds || !yBounds)
                return true;

            // A sample within the spacing lies at most √2 ≈ 1.41 cells away, so scanning two cells
            // each way covers every possible neighbour.
            for (var i = Math.Max(0, x - 2); i <= Math.Min(_grid.GetLength(0) - 1, x + 2); ++i)
            {
                for (var j = Math.Max(0, y - 2); j <= Math.Min(_grid.GetLength(1) - 1, y + 2); ++j)
                {
                    // Empty cells hold null, so the comparison below is false for them.
                    var sqrMagnitude = (_grid[i, j] - p_sample)?.sqrMagnitude;

                    if (sqrMagnitude < _radiusBetweenPointsPow)
                        return false;
                }
            }

            return true;
        }

        private Vector2 AddSample(Vector2 p_sample)
        {
            _samples.Add(p_sample);
            int x = (int)((p_sample.x + OuterRadius) / _cellSize);
            int y = (int)((p_sample.y + OuterRadius) / _cellSize);
            // The spacing rule keeps an accepted sample from landing in an occupied cell.
            _grid[x, y] = p_sample;

            return p_sample;
        }

        private Vector2 GetRandomPoint()
        {
            float theta = UnityEngine.Random.value * Mathf.PI * 2;
            // Taking the square root of a uniform draw between inner² and outer² spreads points
            // evenly by area: with inner 0 and outer 1, a draw of 0.25 gives radius 0.5.
            var R = Mathf.Sqrt(UnityEngine.Random.value * (_outerRadiusPow - _innerRadiusPow) + _innerRadiusPow);
            var pointInCircle = new Vector2(R * Mathf.Cos(theta), R * Mathf.Sin(theta));

            return pointInCircle;
        }

        private Vector2 GetRandomAround(Vector2 p_sample)
        {
            float theta = UnityEngine.Random.value * Mathf.PI * 2;
            // The distance from the parent is uniform in [spacing, 2 × spacing], so candidates
            // start at the minimum allowed separation.
            var R = RadiusBetweenPoints * (1 + UnityEngine.Random.value);
            var pointAround = new Vector2(p_sample.x + R * Mathf.Cos(theta), p_sample.y + R * Mathf.Sin(theta));

            return pointAround;
        }

    }

}
