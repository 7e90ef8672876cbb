// Stands in for Amazon S3 (s3.ap-south-1.amazonaws.com, s3.amazonaws.com), which the site reaches through
// AWSSDK.S3 (AmazonS3Client, S3DirectoryInfo/S3FileInfo, TransferUtility, GetPreSignedURL) for the stones'
// images, videos and certificates: an s3rver on 127.0.0.1:S3_PORT (4569), its data in S3_DIR (run/s3), with
// the buckets that the code names made at start. Any access key and secret is taken (the code's keys are
// per page); signatures are not checked. Objects can be read without a signature too, as the code's public
// https://s3…/<bucket>/<key> links are. Path-style (http://127.0.0.1:4569/<bucket>/<key>) and virtual-host
// style (<bucket>.s3.amazonaws.com or any Host that is not an IP or localhost) are both served.
'use strict';

const fs = require('fs');
const path = require('path');
const { Transform } = require('stream');
const S3rver = require('s3rver');
const AWSAccount = require('s3rver/lib/models/account');

const ROOT = path.resolve(__dirname, '..', '..');
const PORT = Number(process.env.S3_PORT || 4569);
const HOST = process.env.S3_HOST || '127.0.0.1';
const DIR = path.resolve(process.env.S3_DIR || path.join(ROOT, 'run', 's3'));

// The buckets that the C# names (bucket variables, S3FileInfo/S3DirectoryInfo calls, public links),
// plus any in S3_BUCKETS (comma-separated).
const BUCKETS = [
  'rallerexgroup', // most pages: certificates, real/plotting/diagram images, videos, X-rays
  'diamondmedia', // Diamondfullview, ShareStock, xrays: the newer media
  'jalrotra', // comparestones
  'gemviewer-media', // DiamondViewStatic
  'stock-images-bucket', // MailNotificationDemo
  'example-bucket', // PromotionalMail, xray_move
  'example-media-bucket', // DownloadQUATALORFile
  'example-asset-bucket', // DownloadQUATALORFile (_NEW)
  'example-stock-media', // ManageStock: REAL_IMAGE and VIDEO_PATH links
  ...(process.env.S3_BUCKETS || '').split(',').map(s => s.trim()).filter(Boolean),
];

// Any access key id is known: an unknown one becomes a key of s3rver's dummy account (which knows only
// S3RVER), and allowMismatchedSignatures below lets its signatures through, whatever the secret.
const knownKey = AWSAccount.registry.get.bind(AWSAccount.registry);
AWSAccount.registry.get = id => {
  if (!knownKey(id) && id) AWSAccount.DUMMY_ACCOUNT.createKeyPair(id, id);
  return knownKey(id) || AWSAccount.DUMMY_ACCOUNT;
};

// AWSSDK for .NET sends PutObject and UploadPart bodies in aws-chunked encoding (STREAMING-AWS4-HMAC-
// SHA256-PAYLOAD: "<hex size>;chunk-signature=<sig>\r\n<bytes>\r\n" … "0;…\r\n\r\n"), which s3rver would
// store as it is (and the SDK then fails on the ETag: "Expected hash not equal to calculated hash").
// This takes the chunks' frames off before s3rver reads the body.
class AwsChunkedDecoder extends Transform {
  constructor() {
    super();
    this.buf = Buffer.alloc(0);
    this.left = 0; // bytes of the current chunk's data still to pass on
    this.state = 'head'; // head | data | crlf | done
  }
  _transform(chunk, _enc, callback) {
    this.buf = Buffer.concat([this.buf, chunk]);
    for (;;) {
      if (this.state === 'head') {
        const eol = this.buf.indexOf('\r\n');
        if (eol < 0) break;
        const size = parseInt(this.buf.subarray(0, eol).toString('latin1').split(';')[0].trim(), 16);
        this.buf = this.buf.subarray(eol + 2);
        if (!Number.isFinite(size)) return callback(new Error('bad aws-chunked frame'));
        this.left = size;
        this.state = size === 0 ? 'done' : 'data';
      } else if (this.state === 'data') {
        if (!this.buf.length) break;
        const n = Math.min(this.left, this.buf.length);
        this.push(this.buf.subarray(0, n));
        this.buf = this.buf.subarray(n);
        this.left -= n;
        if (this.left === 0) this.state = 'crlf';
      } else if (this.state === 'crlf') {
        if (this.buf.length < 2) break;
        this.buf = this.buf.subarray(2);
        this.state = 'head';
      } else {
        this.buf = Buffer.alloc(0); // trailers after the last chunk
        break;
      }
    }
    callback();
  }
}

function isAwsChunked(headers) {
  return /^STREAMING-/i.test(headers['x-amz-content-sha256'] || '') ||
    /(^|,)\s*aws-chunked\s*(,|$)/i.test(headers['content-encoding'] || '');
}

function awsChunked(ctx, next) {
  const req = ctx.req;
  if (!['PUT', 'POST'].includes(req.method) || !isAwsChunked(req.headers)) return next();
  const encoding = (req.headers['content-encoding'] || '').split(',').map(s => s.trim())
    .filter(s => s && s.toLowerCase() !== 'aws-chunked').join(', ');
  if (encoding) req.headers['content-encoding'] = encoding;
  else delete req.headers['content-encoding'];
  if (req.headers['x-amz-decoded-content-length']) {
    req.headers['content-length'] = req.headers['x-amz-decoded-content-length'];
  }
  const body = req.pipe(new AwsChunkedDecoder());
  req.on('error', err => body.destroy(err));
  // The controllers read the body from ctx.req: the decoded stream, with the request's other members.
  ctx.req = new Proxy(body, { get: (t, p) => (p in t ? t[p] : typeof req[p] === 'function' ? req[p].bind(req) : req[p]) });
  return next();
}

// The code names "bucket/Folder" as a bucket (S3FileInfo(client, "bucket/Folder", key)); the SDK sends that slash
// encoded in the path's first segment: the object is Folder/<key> in the bucket.
function slashInBucket(ctx, next) {
  const m = /^\/([^/?]*%2F[^/?]*)(.*)$/i.exec(ctx.url);
  if (m) ctx.url = '/' + m[1].replace(/%2F/gi, '/') + m[2];
  return next();
}

fs.mkdirSync(DIR, { recursive: true });

const server = new S3rver({
  address: HOST,
  port: PORT,
  directory: DIR,
  silent: false,
  allowMismatchedSignatures: true,
  configureBuckets: [...new Set(BUCKETS)].map(name => ({ name })),
});

server.middleware.unshift(awsChunked, slashInBucket); // before s3rver's own (Koa composes them at run)

server.run().then(
  ({ address, port }) => console.log(`S3 stand-in on ${address}:${port}, data in ${DIR}, buckets: ${[...new Set(BUCKETS)].join(' ')}`),
  err => { console.error('S3 stand-in failed to start:', err); process.exit(1); },
);

function stop() {
  server.close().then(() => process.exit(0), () => process.exit(0));
  setTimeout(() => process.exit(0), 2000).unref();
}
process.on('SIGTERM', stop);
process.on('SIGINT', stop);
