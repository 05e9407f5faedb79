/*
 * Builds a pipe grid around a hidden left-to-right route, scrambles its tiles, and lets the player
 * turn them under a cursor until the route closes. Start carves the route and scrambles the grid;
 * Update moves the cursor, calls Rotate, then IsConnected, and a success ends the game one second
 * later.
 */
using UnityEngine;
using System.Collections.Generic;

public class PipeMiniGameController : MiniGameController
{
    public int width = 5;
    public int height = 4;
    /// <summary>
    /// Row-major masks at y * width + x: bit 1 opens up, 2 right, 4 down, 8 left, so bit 1 &lt;&lt;
    /// d matches direction d in dx and dy.
    /// </summary>
    public int[] pipes;
    public int startRow;
    public int cursorX;
    public int cursorY;
    public bool isMinigameDone;
    private float doneTime;
    private static readonly int[] dx = { 0, 1, 0, -1 };
    private static readonly int[] dy = { -1, 0, 1, 0 };

    void Start()
    {
        pipes = new int[width * height];
        for (int i = 0; i < pipes.Length; i++)
        {
            pipes[i] = Random.Range(0, 2) == 0 ? 5 : 3;
        }
        int row = startRow = Random.Range(0, height);
        for (int x = 0; x < width; x++)
        {
            int next = Random.Range(0, height);
            // Each column gets a segment that enters left (8) at row, runs vertically to next and
            // exits right (2). Example: row 1, next 3 writes 12, 5, 3; when next equals row it
            // writes one cell, 10.
            int step = next > row ? 1 : -1;
            int from = 8;
            for (int y = row; ; y += step)
            {
                pipes[y * width + x] = from | (y == next ? 2 : step > 0 ? 4 : 1);
                if (y == next)
                {
                    break;
                }
                from = step > 0 ? 1 : 4;
            }
            row = next;
        }
        for (int i = 0; i < pipes.Length; i++)
        {
            // Only quarter turns are applied, so every tile keeps its shape and the carved route
            // can still be turned back into place.
            for (int r = Random.Range(0, 4); r > 0; r--)
            {
                Rotate(i);
            }
        }
        if (IsConnected())
        {
            Rotate(startRow * width);
        }
    }

    void Update()
    {
        // Checked before the running test, so input stays frozen during the one-second delay
        // before the state becomes isDone.
        if (isMinigameDone)
        {
            if (doneTime < Time.time)
            {
                currentState = State.isDone;
            }
            return;
        }
        if (currentState != State.isRunning)
        {
            return;
        }
        if (GameController.player.GetButtonDown("Left"))
        {
            cursorX = Mathf.Max(cursorX - 1, 0);
        }
        if (GameController.player.GetButtonDown("Right"))
        {
            cursorX = Mathf.Min(cursorX + 1, width - 1);
        }
        if (GameController.player.GetButtonDown("Up"))
        {
            cursorY = Mathf.Max(cursorY - 1, 0);
        }
        if (GameController.player.GetButtonDown("Down"))
        {
            cursorY = Mathf.Min(cursorY + 1, height - 1);
        }
        if (GameController.player.GetButtonDown("Function1"))
        {
            Rotate(cursorY * width + cursorX);
            if (IsConnected())
            {
                isMinigameDone = true;
                doneTime = Time.time + 1f;
            }
        }
    }

    void Rotate(int cell)
    {
        // Quarter turn clockwise: shift left one bit and wrap bit 8 round to bit 1. Example: 3
        // (up, right) becomes 6 (right, down).
        pipes[cell] = ((pipes[cell] << 1) | (pipes[cell] >> 3)) & 15;
    }

    bool IsConnected()
    {
        bool[] reached = new bool[pipes.Length];
        Stack<int> open = new Stack<int>();
        // Flood fill from the left-column cell on startRow, only if it opens left; it enters a
        // neighbour only when both tiles face each other, bit d and bit (d + 2) % 4, and succeeds
        // on any right-column tile that opens right.
        if ((pipes[startRow * width] & 8) != 0)
        {
            open.Push(startRow * width);
            reached[startRow * width] = true;
        }
        while (open.Count > 0)
        {
            int cell = open.Pop();
            int x = cell % width;
            int y = cell / width;
            if (x == width - 1 && (pipes[cell] & 2) != 0)
            {
                return true;
            }
            for (int d = 0; d < 4; d++)
            {
                int nx = x + dx[d];
                int ny = y + dy[d];
                if ((pipes[cell] & (1 << d)) != 0 && nx >= 0 && nx < width && ny >= 0 && ny < height && !reached[ny * width + nx] && (pipes[ny * width + nx] & (1 << ((d + 2) % 4))) != 0)
                {
                    reached[ny * width + nx] = true;
                    open.Push(ny * width + nx);
                }
            }
        }
        return false;
    }
}
