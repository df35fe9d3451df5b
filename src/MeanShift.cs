/*
 * Clusters 2D points by mean shift, using a Gaussian-weighted window of radius r. Shift moves each
 * sample, one step at a time, to the weighted mean of the samples within r until a step moves less
 * than 0.0001. It then merges the converged point with an earlier mode whose coordinates match
 * after rounding to two decimals, counting each extra hit. The modes come back sorted by HitCount,
 * highest first, and each carries a lock object.
 */
using System;
using System.Collections.Generic;
using MELVILIX;
using UnityEngine;

public class MeanShift
{
    public class Point
    {
        public readonly DYLockObj LockObj;
        /// <summary>
        /// This rounded copy is the merge key, so two converged points that round to the same two
        /// decimals count as one mode.
        /// </summary>
        private readonly Vector2 _roundPos;

        /// <summary>
        /// 命中次数
        /// </summary>
        public int HitCount = 0;

        public double Px { get; }

        public double Py { get; }

        public Point(double px, double py, DYLockObj obj)
        {
            this.Px = px;
            this.Py = py;

            this._roundPos.x = (float)Math.Round(this.Px, 2);
            this._roundPos.y = (float)Math.Round(this.Py, 2);

            this.LockObj = obj;
        }

        public Vector2 GetFixed()
        {
            return this._roundPos;
        }
    }
    
    /// <summary>
    /// Every step scans the full sample list, so each iteration costs time proportional to the
    /// number of samples. An empty list returns an empty result.
    /// </summary>
    public List<Point> Shift(List<Point> samples, double r)
    {
        List<Point> OwnPoints = new List<Point>();
        foreach (var sample in samples)
        {
            var cur = sample;
            var cond = true;
            while (cond)
            {
                Point temp = MeanShiftOneStep(cur, samples, r);
                // Steps longer than 0.0001 keep shifting; a shorter one marks convergence, and
                // temp becomes the candidate mode.
                if (EuclideanDistance(cur, temp) > 0.0001)
                {
                    cur = temp;
                }
                else
                {
                    var isFind = false;
                    foreach (var p in OwnPoints)
                    {
                        if (p.GetFixed() == temp.GetFixed())
                        {
                            // A new mode starts at 0 and gains one for each later sample that
                            // lands on it, so HitCount is one less than the number of samples that
                            // converged there.
                            p.HitCount++;
                            isFind = true;
                            break;
                        }
                    }

                    if (isFind == false)
                    {
                        OwnPoints.Add(temp);
                    }

                    cond = false;
                }
            }
        }

        // The comparer sorts in descending order, so the mode reached by the most samples comes
        // first.
        OwnPoints.Sort((a, b) => b.HitCount - a.HitCount);
        return OwnPoints;
    }

    private double EuclideanDistance(Point a, Point b)
    {
        return Math.Sqrt(Math.Pow(a.Px - b.Px, 2) + Math.Pow(a.Py - b.Py, 2));
    }

    private Point MeanShiftOneStep(Point cur, IEnumerable<Point> samples, double r)
    {
        double sumx = 0;
        double sumy = 0;
        double sumkh = 0;
        foreach (var sample in samples)
        {
            double dis = this.EuclideanDistance(cur, sample);
            // Samples farther than r get no weight; because the test is <=, samples exactly at r
            // still count.
            if (dis <= r)
            {
                /* 计算以高斯核函数为核函数时的偏置向量 */
                // 这里用的公式 就是正态分布的概率密度问题
                double k = 1 / (2 * Math.PI * Math.Pow(r, 2)) *
                           Math.Exp(-1 * Math.Pow(dis, 2) / (2 * Math.Pow(r, 2)));
                // The factor 1/(2πr²) cancels in sumx/sumkh, so only the exponential shapes the
                // weights; a sample at distance r weighs exp(-0.5), about 0.61, of one at distance
                // 0.
                sumx += sample.Px * k;
                sumy += sample.Py * k;
                sumkh += k;
            }
        }

        // An empty window leaves sumkh near zero; returning cur gives a step of distance 0, which
        // ends the loop in Shift.
        if (Math.Abs(sumkh) < 1e-7)
        {
            return cur;
        }
        // The new point keeps cur's LockObj, so each mode carries the lock object of the sample
        // that first converged to it.
        return new Point((double) sumx / sumkh, (double) sumy / sumkh, cur.LockObj);
    }
}
